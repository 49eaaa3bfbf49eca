/*
 * Plays a particle effect prefab from the Effect folder through its ParticleSystem component.
 * Showing and hiding the object is paired with playing and stopping the system, and every call
 * tolerates a missing component.
 */
using UnityEngine;

public class EffectParticle : CustomObject 
{
	public ParticleSystem ps;

	public EffectParticle() {;}

	public EffectParticle(string str)
	{
		setObject( "Effect/"+str );
		ps = this.GetComponent<ParticleSystem>();
	}

	public override void destroy()
	{
		if( ps!= null ){
			if(ps.IsAlive())
				ps.Stop();
			ps.Clear();
			ps=null;
		}

		base.destroy();
	}

	public virtual void stop()
	{
		if( ps!= null ) 	ps.Stop();
		hide();
	}

	public virtual bool isPlay(){
		if( ps == null ) return false;
		return ps.isPlaying;
	}

	public virtual void play()
	{
		show();
		if( ps != null )	ps.Play();
	}

	public void pause()
	{
		if( ps != null ) ps.Pause();
	}

	public void resume()
	{
		if( ps != null )	ps.Play();
	}
}
