/*
 * Swaps the trail particle texture for the one indexed by the selected archer costume id.
 */
using UnityEngine;

public class ArcherTrailParticule : MonoBehaviour
{
    [SerializeField]
    private Texture2D[] particulesTextures;

    public void updateVanity()
    {
        int skin = HeroRegistry.Instance.ArcherData.SelectedVanity.CostumeId;

        GetComponent<ParticleRenderer>().material.mainTexture = particulesTextures[skin];
    }
}
