/*
 * At Start shows OriginTexture with the Info tattoos composited in by a sibling EffectCarTattoo
 * component.
 */
using UnityEngine;

public class TestTattoo : MonoBehaviour
{
    public StructCarTattooInfo[] Info;
    public Texture2D OriginTexture;

	void Start ()
    {
	   renderer.material.mainTexture = GetComponent<EffectCarTattoo>().GetTTextureWithTattoo(OriginTexture, Info);
	   	
	}
	
}
