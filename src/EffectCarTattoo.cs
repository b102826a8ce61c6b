/*
 * Composites tattoo images onto a copy of a texture. Each StructCarTattooInfo fits its image
 * inside its Pos rectangle, keeping the aspect ratio and centring it. EffectCarTattoo then samples
 * each image at that scale and alpha-blends it into the copied pixels. Apply is called once, after
 * every tattoo is drawn.
 */
using UnityEngine;


[System.Serializable]
public class StructCarTattooInfo
{
	public Rect Pos;		//刺青贴图在需要贴面上的位置
	public Texture2D TargetTattoo;	//需要贴的刺青图片
	
	/// <summary>
	/// Shrinks the image to fit Pos, width first and then height, keeping its aspect; a 200x100
	/// image in a 100x100 Pos becomes 100x50, placed at center minus half its size. Images smaller
	/// than Pos are never enlarged.
	/// </summary>
	public Rect GetRealRect()
	{
		Rect result = new Rect();
		result.width = TargetTattoo.width;
		result.height = TargetTattoo.height;
		
		if(result.width > Pos.width)
		{
			result.height *= Pos.width/result.width;
			result.width = Pos.width;
		}
		if(result.height > Pos.height)
		{
			result.width *= Pos.height/result.height;
			result.height = Pos.height;
		}
		
		result.x = Pos.center.x-result.width/2;
		result.y = Pos.center.y-result.height/2;
		
		return result;
	}
}

public class EffectCarTattoo : MonoBehaviour 
{
    public Texture2D GetTTextureWithTattoo(Texture2D TargetTx, StructCarTattooInfo[] TargetTattoo)
	{
		// The copy has no mipmaps, and GetPixels needs the source texture to be readable.
		Texture2D result = new Texture2D(TargetTx.width,TargetTx.height,TargetTx.format,false);
		result.filterMode = TargetTx.filterMode;
		result.wrapMode = TargetTx.wrapMode;
        result.anisoLevel = TargetTx.anisoLevel;
        
		result.mipMapBias = result.mipMapBias;
		
		result.SetPixels(TargetTx.GetPixels());
		
		for(int i = 0 ; i < TargetTattoo.Length ; ++i)
		{
			Rect rt = TargetTattoo[i].GetRealRect();
			// Source pixels per destination pixel; because the aspect is kept, one factor serves
			// both axes.
			float scale = TargetTattoo[i].TargetTattoo.width/rt.width;
			
			for(float xx = rt.x ; xx < rt.xMax ; ++xx)
			{
				for(float yy = rt.y ; yy < rt.yMax ; ++yy)
				{
					Color col = GetPixerColor(xx-rt.x,yy-rt.y,TargetTattoo[i].TargetTattoo,scale);
					// Alpha-over blend: the existing pixel is weighted by one minus the tattoo
					// alpha, and the tattoo colour is weighted by its alpha.
					result.SetPixel((int)xx, (int)yy, result.GetPixel((int)xx, (int)yy)*(1-col.a)+col*col.a);
				}
			}
		}
		
		result.Apply();
		
		return result;
	}
	
	Color GetPixerColor(float x , float y, Texture2D TargetTx, float Scale)
	{
		return TargetTx.GetPixel((int)(x*Scale),(int)(y*Scale));
	}
}
