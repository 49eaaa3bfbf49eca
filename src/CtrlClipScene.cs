/*
 * Draws one scroll layer through its own camera, limited to a screen rectangle. setBounds fits
 * that camera's viewport and position. The add2Clip overloads then move images, fonts or a
 * button's parts onto the layer, each at a lower z counted down from the field z that setSceneZ
 * sets.
 */
using System.IO.Compression;
using UnityEngine;

public class CtrlClipScene : CtrlScene
{
	private Camera cam;
	private GameObject objCam;
	public int nScrollCamDepth;
	public int nCamDepth;
	public float z;

	public CtrlClipScene() {
		setObject("_ScrollCam");
		cam = GetComponent<Camera>();
	}

	public override void release() {
		destroy();
		base.release();
	}
	
	public override void setBounds(float x, float y, float w, float h) {
		_setBounds(x, y, w, h);
		show();
		// Receives the original x and y, because the clamping in _setBounds only changes its own
		// copies.
		base.setBounds(x, y, w, h);
	}

	private Vector3 orgViewport;
	public void _setBounds(float x, float y, float w, float h) {
		// A negative origin shrinks the size instead, e.g. x = -20, w = 100 becomes x = 0, w = 80.
		if (x < 0) {
	    	w += x;
			x = 0;
		}
		if (y < 0) {
		    h += y;
			y = 0;
		}

		if (nCamDepth != 0)
			cam.depth = nCamDepth;

		cam.cullingMask = (1 << LayerMask.NameToLayer("scroll"+nScrollCamDepth));

			
		cam.orthographicSize = h / 2;
		cam.aspect = w / h;
		h = (int)(cam.orthographicSize*2);
		w = (int)(h * cam.aspect);
		float wViewport = w / GameManager.ASW;
		float hViewport = h / GameManager.ASH;
		// Viewport y counts from the bottom, so a box at y = 0 with h = ASH gets viewport y 0.
		cam.rect = new Rect(x / GameManager.ASW, (GameManager.ASH-(y+h)) / GameManager.ASH, wViewport, hViewport);

     	cam.transform.localPosition = new Vector3(x+(w-GameManager.ASW)/2, (GameManager.ASH-h)/2 - y, 1);

    }

    public void setSceneZ(float z) {
        this.z = z;
    }

    public void add2Clip(CtrlButton btn) {
        if (btn == null || btn.imgBtn == null)
            return;
        add2Clip(btn.imgBtn);
        add2Clip(btn.imgTemp);
        add2Clip(btn.txt);

    }
    public void add2Clip(Image2D img) {
        if (img == null)
            return;
        // Lowers z by 0.0001 before each use, so later items get smaller z.
        img.setZ(z-=0.0001f);
        img.obj.layer = LayerMask.NameToLayer("scroll"+nScrollCamDepth);
    }

	public void clearTexts() {
    }
    
    public void add2Clip(MSFont f) {
        if (f == null)
            return;
        f.setZ(z-=0.0001f);
        f.obj.layer = LayerMask.NameToLayer("scroll"+nScrollCamDepth);
    }
    
    
    
}
