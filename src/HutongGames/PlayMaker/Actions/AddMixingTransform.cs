/*
 * Adds a mixing transform to a named animation state on the target's Animation component. After
 * this, the state drives only the bone found at the given hierarchy path, plus its children when
 * recursive is set. All the work happens once in OnEnter, and the action then finishes at once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Animation)]
	[Tooltip("Play an animation on a subset of the hierarchy. E.g., A waving animation on the upper body.")]
	public class AddMixingTransform : BaseAnimationAction
	{
		[RequiredField]
		[CheckForComponent(typeof(Animation))]
		[Tooltip("The GameObject playing the animation.")]
		public FsmOwnerDefault gameObject;

		[RequiredField]
		[Tooltip("The name of the animation to mix. NOTE: The animation should already be added to the Animation Component on the GameObject.")]
		public FsmString animationName;

		[RequiredField]
		[Tooltip("The mixing transform. E.g., root/upper_body/left_shoulder")]
		public FsmString transform;

		[Tooltip("If recursive is true all children of the mix transform will also be animated.")]
		public FsmBool recursive;

		/// <summary>
		/// By default the owner object is the target and the mix is recursive.
		/// </summary>
		public override void Reset()
		{
			gameObject = null;
			animationName = string.Empty;
			transform = string.Empty;
			recursive = true;
		}

		public override void OnEnter()
		{
			DoAddMixingTransform();
			
			Finish();
		}

		private void DoAddMixingTransform()
		{
			var go = Fsm.GetOwnerDefaultTarget(gameObject);
			// When UpdateCache reports false, nothing is added, but OnEnter still calls Finish.
			if (!UpdateCache(go)) 
			{
				return;
			}
			
			var state = animation[animationName.Value];
			
			// An unknown animation name gives a null state, so nothing is added.
			if (state == null) 
			{
				return;	
			}
			
			// Find takes a slash-separated path relative to go, such as root/upper_body. A path
			// that matches nothing returns null, and that null is passed on unchanged.
			var mixTransform = go.transform.Find(transform.Value);
			
			state.AddMixingTransform(mixTransform, recursive.Value);
		}
	}
}
