/*
 * Destroys its GameObject once the attached ParticleSystem is no longer alive. Without a
 * ParticleSystem, ps stays null and the check never passes.
 */
using UnityEngine;

public class ParticleAutodestroy : MonoBehaviour {

	#region Variables
	ParticleSystem ps;
	#endregion Variables
	
	public void Start () {
        ps = GetComponent<ParticleSystem>();
    }

    public void Update () {
        if (ps && !ps.IsAlive())
            Destroy (gameObject);
    }
}
