/*
 * Wraps one GameObject instantiated from a Resources prefab, keeping local copies of position and
 * scale. It converts between screen coordinates, with the origin at the top left and y pointing
 * down, and the transform's local space, with the origin at the centre and y pointing up. Until
 * setObject runs, each setter only updates the cached fields and the position getters return 0.
 */
using UnityEngine;
using System;

public class CustomObject
{
	public GameObject obj;
	public Vector3 position = new Vector3();
	public Vector3 scale = new Vector3();
	protected Vector3 orgScale = new Vector3();
	protected Quaternion rotate = new Quaternion();

	public CustomObject( ){}
	public virtual void destroy(){
		if( obj!=null ){
			obj.SetActive(false);
			GameObject.Destroy(obj);
		}
	}
	public virtual void hide(){	if( obj && obj.activeSelf )	obj.SetActive( false );}
	public virtual void show(){	if( obj && !obj.activeSelf )	obj.SetActive( true );}
	public bool isShow(){return (obj && obj.activeSelf);}

	public void setObject( String strPrefab)
	{
		if( strPrefab==null ) obj = GameObject.Instantiate(Resources.Load("Prefabs/objEmpty")) as GameObject;
		else obj = GameObject.Instantiate(Resources.Load("Prefabs/"+strPrefab)) as GameObject;

		// The object starts inactive; callers must call show to make it visible.
		obj.SetActive(false);

		position = obj.transform.localPosition;
		rotate = obj.transform.localRotation;
		scale = obj.transform.localScale;
		// orgScale keeps the prefab's own scale, so setScale(float) scales relative to it rather
		// than to the last scale set.
		orgScale = scale;
	}
	public virtual void setScale( float x, float y, float z )
	{
		scale.x = x;
		scale.y = y;
		scale.z = z;
		if( obj != null )	obj.transform.localScale = scale;
	}
	public virtual void setScale( Vector3 v )
	{
		scale.x = v.x;
		scale.y = v.y;
		scale.z = v.z;
		if( obj != null )	obj.transform.localScale = scale;
	}
	public virtual void setScale( float x )
	{
		// A factor of exactly 1 restores the prefab scale. Otherwise, a prefab scale of (2,2,1)
		// with x=0.5 gives (1,1,0.5).
		if( x == 1.0f ) scale = orgScale;
		else
		{
			scale.x = orgScale.x * x;
			scale.y = orgScale.y * x;
			scale.z = orgScale.z * x;
		}
		if( obj != null )	obj.transform.localScale = scale;
	}

	public void setRotate( float z )
	{
		// Adds z degrees to the current rotation rather than setting an absolute angle, so
		// repeated calls accumulate.
		if( obj != null )	obj.transform.Rotate(new Vector3(0,0, z));
	}

	public GameObject getObject(){return obj;}

	public virtual void setPosition( float x, float y ) { setPosition(x,y,position.z);}
	public virtual void setPosition( float x, float y, float z ){
		// With cx=480 and cy=290, screen (0,0) maps to local (-480, 290), and screen (480,290)
		// maps to the centre.
		position.x = x - GameManager.cx;
		position.y = GameManager.cy - y;
		position.z = z;
		if( obj != null)	obj.transform.localPosition=position;
	}
	public virtual int getPosX(){	return (obj == null) ? 0 : (int)(obj.transform.localPosition.x + GameManager.cx);}
	public virtual int getPosY(){	return (obj == null) ? 0 : (int)(GameManager.cy - obj.transform.localPosition.y);}
	public virtual int getPosZ(){	return (obj == null) ? 0 : (int)obj.transform.localPosition.z;}
	public virtual float getPosZf(){	return (obj == null) ? 0 : obj.transform.localPosition.z;}

	public virtual void setZ( float z ){	
		// Skips the transform write when z is unchanged.
		if( position.z == z )			return;
		position.z = z;
		if( obj != null )	obj.transform.localPosition=position;
	}

	public T GetComponent<T>() where T : Component
	{
		return (obj==null? null:obj.GetComponent<T>() );
	}
}
