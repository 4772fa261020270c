using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace UnityStandardAssets.CrossPlatformInput {
	[RequireComponent(typeof (Image))]
	public class CustomJoystick : MonoBehaviour , IPointerDownHandler , IPointerUpHandler , IDragHandler {

		/// <summary>
		/// -1 means not pressed; 0 to 7 index the arrows.
		/// </summary>
		public int direction = -1;

		//Il massimo è mettere degli estremi a destra e a sinistra, in pratica la frecciaz verde dopo un po' che è più grande non si muove più.
		public int MovementRange;
		//Queste sono parti importanti, determinano in base al valore di Y e X di delta position il movimento delle freccie verdi
		//in visuale 2D
		public int movMax;
		public int movMin;

		//Questi restano fermi come oggetti di debug. Hanno solo il valore deltaX e deltaY.
		public int deBugDeltaX;
		public int deBugDeltaY;

		//Queste cose è consigliato lasciarle del tutto come sono.
		public AxisOption axesToUse         = AxisOption.Both; // The options for the axes that the still will use
		public string horizontalAxisName    = "Horizontal";    // The name given to the horizontal axis for the cross platform input
		public string verticalAxisName      = "Vertical";      // The name given to the vertical axis for the cross platform input

		//Queste variabili qui sotto servono per rendere il joystick andare in alto, basso, destra, sinistra e tutte le diagonali
		private int directionsCount;
		private GameObject[] directions;



		Vector3 m_StartPos;
		bool m_UseX; // Toggle for using the x axis
		bool m_UseY; // Toggle for using the Y axis
		CrossPlatformInputManager.VirtualAxis m_HorizontalVirtualAxis; // Reference to the joystick in the cross platform input
		CrossPlatformInputManager.VirtualAxis m_VerticalVirtualAxis; // Reference to the joystick in the cross platform input




		void Awake()
		{
			//All'avvio ogni direzione viene caricata all'inizio per averle in memoria come definire il giusto moto in tutte
			//8 le direzioni + static
			directionsCount = (this.transform.parent.childCount)-2;
			directions = new GameObject [ directionsCount ];
				for ( int i = 0; i < directionsCount; ++i )
			{
				directions[i] = this.transform.parent.GetChild ( i+2 ).gameObject;
			}
		}

		void OnEnable()
		{
			// Axes are made again on every enable and removed on disable.
			CreateVirtualAxes();
		}

		void Start()
		{
			m_StartPos = transform.position;
		}

		void UpdateVirtualAxes(Vector3 value)
		{
			// Offset from the rest position divided by MovementRange gives values from -1 to 1,
			// for example 50 / 100 = 0.5.
			var delta = m_StartPos - value;
			delta.y = -delta.y;
			delta /= MovementRange;
			if (m_UseX)
			{
				m_HorizontalVirtualAxis.Update(-delta.x);
			}

			if (m_UseY)
			{
				m_VerticalVirtualAxis.Update(delta.y);
			}
		}

		void CreateVirtualAxes()
		{
			// set axes to use
			m_UseX = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyHorizontal);
			m_UseY = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyVertical);

			// create new axes based on axes to use
			if (m_UseX)
			{
				// Removes any axis already under this name so a second joystick cannot make a
				// duplicate.
				if(CrossPlatformInputManager.AxisExists(horizontalAxisName)) CrossPlatformInputManager.UnRegisterVirtualAxis(horizontalAxisName);
				m_HorizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(horizontalAxisName);
				CrossPlatformInputManager.RegisterVirtualAxis(m_HorizontalVirtualAxis);
			}
			if (m_UseY)
			{
				if(CrossPlatformInputManager.AxisExists(verticalAxisName)) CrossPlatformInputManager.UnRegisterVirtualAxis(verticalAxisName);
				m_VerticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(verticalAxisName);
				CrossPlatformInputManager.RegisterVirtualAxis(m_VerticalVirtualAxis);
			}
		}


		public void OnDrag(PointerEventData data)
		{
			Vector3 newPos = Vector3.zero;

			if (m_UseX)
			{
				// Screen pixels cut to an int, then clamped to plus or minus MovementRange.
				int delta = (int)(data.position.x - m_StartPos.x);
				//delta ;atta di X, clamped a destr e sinistra per config editor
				delta = Mathf.Clamp(delta, -MovementRange, MovementRange);
				newPos.x = delta; //passa valore rilevato al newPos che è temporaneo

				//passa a variabile di debug x per vederla mentre traccio valore max ; min
				deBugDeltaX = delta;

			}
			if (m_UseY)
			{
				int delta = (int)(data.position.y - m_StartPos.y);
				//delta ;atta di Y, clamped a destr e sinistra per config editor
				delta = Mathf.Clamp(delta, -MovementRange, MovementRange);
				newPos.y = delta; //passa valore rilevato al newPos che è temporaneo

				//passa a variabile di debug y per vederla mentre traccio valore max ; min
				deBugDeltaY = delta;

			} //close of m_UseY condition


			//prima fa il movimento solo se supera movMax sopra e sotto o sinistra o destra a valori determinati

		
		
		//rileva la direzione per spostarlo freccia , in caso si muove da una direzione
		//oltre il limite Y e X definiti in editor

		if ( ( Mathf.Abs( newPos.x ) >= movMax && Mathf.Abs( newPos.y ) <= movMin 
		      || 
		      Mathf.Abs( newPos.y ) >= movMax && Mathf.Abs( newPos.x ) <= movMin ) )
		{
					//Se x è maggiore di y
						//spingendo a sinistra o a destra solo
						if ( Mathf.Abs( newPos.x ) > Mathf.Abs( newPos.y ) )
						{
								if ( newPos.x > 0f )
								{
										direction = 4;
 										for ( int i = 0; i < directionsCount; ++i )
										{
											if ( i == direction )
											{
												directions[i].active = true; //attiva dove ha settato direction al valore trovato
											}
											else
											{
												directions[i].active = false;
											}
										}
								}
								else
								{
										//direzione a sinistra set 3 per navigazione
										direction = 3;
 										for ( int i = 0; i < directionsCount; ++i )
										{
											if ( i == direction )
											{
												directions[i].active = true;
											}
											else
											{
												directions[i].active = false;
											}
										}
								}
						}
						//se y è maggiore di x, come sopra
						else
						{
								if ( newPos.y > 0f )
								{
										//direzione alto set 6 per navigazione
										direction = 6;
 										for ( int i = 0; i < directionsCount; ++i )
										{
											if ( i == direction )
											{
												directions[i].active = true;
											}
											else
											{
												directions[i].active = false;
											}
										}
								}
								else
								{
										direction = 1;
 										for ( int i = 0; i < directionsCount; ++i )
										{
											if ( i == direction )
											{
												directions[i].active = true;
											}
											else
											{
												directions[i].active = false;
											}
										}
								}
						}
		}
		else
		{
		//Altrimenti comincia a muovere in diagonale da una posizione all'altra lungo le x
		//In caso x = 0 si sposterà su y

						if ( newPos.x > 0f )
						{
								//se suben in diagonale perché y è maggiore da quello "corridoio"
								if ( newPos.y > 0f )
								{
										direction = 7;
										for ( int i = 0; i < directionsCount; ++i )
										{
											if ( i == direction )
											{
												directions[i].active = true;
											}
											else
											{
												directions[i].active = false;
											}
										}
								}
								else
								{
										direction = 2;
 										for ( int i = 0; i < directionsCount; ++i )
										{
											if ( i == direction )
											{
												directions[i].active = true;
											}
											else
											{
												directions[i].active = false;
											}
										}
								}
						}
						//stesso ma qui scorre anche qui in diagonale
						else if ( newPos.y > 0f )
						{
								//In ogni direzione setta a 0 le altre immagine così solo una ha direction rispetto alle altre
								//che sono tutte disabilitate
								direction = 5;
 										for ( int i = 0; i < directionsCount; ++i )
										{
											if ( i == direction )
											{
												directions[i].active = true;
											}
											else
											{
												directions[i].active = false;
											}
										}
						}
						else
						{
								//In ogni direzione setta a 0 le altre immagine così solo una ha direction rispetto alle altre
								//che sono tutte disabilitate
								direction = 0;
 										for ( int i = 0; i < directionsCount; ++i )
										{
											if ( i == direction )
											{
												directions[i].active = true;
											}
											else
											{
												directions[i].active = false;
											}
										}
						}


		}





			//Questo aggiorna la posizione del joystick e gli assi virtuali
			transform.position = new Vector3 (m_StartPos.x+newPos.x, m_StartPos.y+newPos.y, m_StartPos.z + newPos.z);
			UpdateVirtualAxes (transform.position);

		}

		/// <summary>
		/// Hides all arrows and recentres the knob but leaves direction as it was.
		/// </summary>
		public void ResetPointer ()
		{
			//questo funziona quando swippi fuori dall'area di controllo
					for ( int i = 0; i < directionsCount; ++i )
						{
							directions[i].active = false;
						}

						transform.position = m_StartPos;
						UpdateVirtualAxes (m_StartPos);



		}	

		public void OnPointerUp(PointerEventData data)
		{
			deBugDeltaX = 0;
			deBugDeltaY = 0;
			// direction is -1 here, so the loop hides every arrow.
			direction = -1;
			for ( int i = 0; i < directionsCount; ++i )
				{
										for ( int l = 0; l < directionsCount; ++l )
										{
											if ( l == direction )
											{
												directions[l].active = false;
											}
											else
											{
												directions[l].active = false;
											}
										}
				}

			//setta posizione base
			transform.position = m_StartPos;
			UpdateVirtualAxes(m_StartPos);
		}


		public void OnPointerDown(PointerEventData data) { }

		/// <summary>
		/// m_UseX and m_UseY come from CreateVirtualAxes in OnEnable, so Remove only runs on axes
		/// that were made.
		/// </summary>
		void OnDisable()
		{
			// remove the joysticks from the cross platform input
			if (m_UseX)
			{
				m_HorizontalVirtualAxis.Remove();
			}
			if (m_UseY)
			{
				m_VerticalVirtualAxis.Remove();
			}
		}



		public enum AxisOption
		{
			Both, // Use both
			OnlyHorizontal, // Only horizontal
			OnlyVertical // Only vertical
		}




	}
}
