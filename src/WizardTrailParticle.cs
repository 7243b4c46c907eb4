/*
 * Particle trail for the wizard. updateVanity swaps the renderer texture by indexing
 * particulesMaterials with the costume id, so each id needs an entry. Update sets the emitter's
 * local x velocity to the runner's current speed each frame.
 */
using UnityEngine;

public class WizardTrailParticle : MonoBehaviour {

	public WizardManager wizardManager;
	private ParticleEmitter ParticleEmitter;

	[SerializeField] private Texture2D[] particulesMaterials = null;
	
	void Awake()
	{
		ParticleEmitter = GetComponent<ParticleEmitter>();
	}
	
	public void updateVanity()
	{
		int outfit = HeroRegistry.Instance.WizardData.SelectedVanity.CostumeId;
		var material = GetComponent<ParticleRenderer>().material;
		material.mainTexture = particulesMaterials[outfit];
	}
	
	// Update is called once per frame
	void Update () {
		
		Vector3 localVel = ParticleEmitter.localVelocity;
	
		localVel.x = wizardManager.SpeedComputer.getCurrentSpeed();

		ParticleEmitter.localVelocity = localVel;
	}
}
