/*
 * Wraps a flat row-major pixel array with its size, so single pixels can be read by coordinate.
 */
using UnityEngine;


public class BitmapData{
		 public int width;
		 public int height;
		 private Color[] pixels;	
		 public BitmapData(Color[] _pixels, int _width,int _height){
			 height = _height;
			 width = _width;
			 pixels = _pixels;
		 }
		 public BitmapData(Texture2D texture){
			 height = texture.height;
			 width = texture.width;
			 pixels = texture.GetPixels();
		 }
		 
		 public Color getPixelColor(int x,int y){
			 // Out-of-range coordinates are clamped to the nearest edge: with width 4, (5, -1)
			 // becomes (3, 0), which is index 3.
			 if(x >= width){x = width - 1;}
			 if(y >= height){y = height - 1;}
			 if(x < 0){x = 0;}
			 if(y < 0){y = 0;}
			 
			 return pixels[y * width + x];
		 }
	 
	
}

internal class BitString
{
    public int len;
    public int val;
}
