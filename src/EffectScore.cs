/*
 * Adds nothing to EffectParticle; its constructor creates no object or particle system.
 */
using UnityEngine;

public class EffectScore : EffectParticle 
{
	public EffectScore() : base() {;}
}
