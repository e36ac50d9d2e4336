/*
 * Gives this object a random texture, drawn from all textures in the Box Textures resources
 * folder, when it starts.
 */
using UnityEngine;

public class SCR_RandomBoxTexture : MonoBehaviour
{
    public Texture[] boxTextures; 
    // Use this for initialization
    void Start()
    {
        boxTextures = Resources.LoadAll<Texture>("Box Textures/"); 
        this.gameObject.renderer.material.mainTexture = boxTextures[Random.Range(0, boxTextures.Length)];
    }

    // Update is called once per frame
    void Update()
    {
    }
}
