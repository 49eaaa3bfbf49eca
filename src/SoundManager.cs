/*
 * Owns one background-music AudioSource and a set of effect players, each a child object named by
 * its index. The constructor builds indices 0 to TACTICS_SND - 1 from clips named by their number,
 * then the rest from strSoundFileName in order; the SND_ constants point into that order. playFX
 * and StopFX find a player by comparing child names with the index. Volumes come from the volBGM
 * and volFX percentages on Ctrl.theSoundMgr.
 */
using UnityEngine;

public class SoundManager : CustomObject
{
	public SoundManager()
	{
		setObject( "SoundMgr" );
		bgAudio			= this.GetComponent<AudioSource>();
		bgAudio.volume	= 1.0f;
		bgAudio.panLevel= 0.0f;
		bgAudio.pan		= 0.0f;
		
		this.show();

		// The array holds the 19 numbered clips plus one per named file: 19 + 11 = 30 entries.
		soundClip = new SoundClip[TACTICS_SND + strSoundFileName.Length];
		int idx = 0;
		for ( ; idx < TACTICS_SND; idx ++ ) {
			SoundClip clip = new SoundClip( idx, idx.ToString() );
			soundClip[idx] = clip;
			clip.obj.transform.name   = idx.ToString();
			clip.obj.transform.parent = obj.transform;
		}
		// idx continues from TACTICS_SND, so the i-th name lands at 19 + i. Example: "HanDol",
		// position 9 from zero, becomes 28 (SND_HANDOL), and "fx_drum" becomes 29 (SND_DRUM).
		foreach ( string str in strSoundFileName ) {
			SoundClip clip = new SoundClip( idx, str );
			soundClip[idx] = clip;
			clip.obj.transform.name   = idx.ToString();
			clip.obj.transform.parent = obj.transform;
			idx ++;
		}
	}
	
	public		const		int		TACTICS_SND		= 19;
	public		const		int		SND_TOUCH		= TACTICS_SND + 0;
	public		const		int		SND_CARD_OPEN	= TACTICS_SND + 1;
	public		const		int		SND_CARD_SIDE_OPEN = TACTICS_SND + 2;
	public		const		int		SND_GACHA		= TACTICS_SND + 3;
	public		const		int		SND_RESULT_LOSE	= TACTICS_SND + 4;
	public		const		int		SND_RESULT_WIN	= TACTICS_SND + 5;
	public		const		int		SND_BATTLE     = TACTICS_SND+6;
	public		const		int		SND_BATTLE_1ON1 = TACTICS_SND+7;
	public		const		int		SND_FIRST_TACTICS = TACTICS_SND+8;

	/// <summary>
	/// A literal value that equals TACTICS_SND + 9 only while the name list keeps its order.
	/// </summary>
	public		const		int		SND_HANDOL		   = 28;
	public		const		int		SND_DRUM		   = SND_HANDOL + 1;


	private string[] strSoundFileName =
	{
		"Touch",
		"Card open",
		"Card_side open",
		"Gacha",
		"Result_lose",
		"Result_win",
		"battle",
		"battle_1on1",
		"First_tactics",
		"HanDol",
		"fx_drum",
	};

	// クリップを保持するクラス
	public class SoundClip:CustomObject {
		public int idx;
		
		public SoundClip(int idx,string str) {
			this.idx = idx;

            obj = new GameObject();
            obj.AddComponent<AudioSource>();
            
			AudioSource aud	= this.GetComponent<AudioSource>();
			// Resources.Load returns null when no clip exists at the path, which leaves the source
			// without a clip.
			aud.clip		= Resources.Load ("Sounds/" + str) as AudioClip;				
			aud.panLevel	= 0.0f;
			
			aud.pan			= 0.0f;
			aud.volume		= 1.0f;
		}
	}

	// 全クリップ
	public SoundClip[] soundClip;
	
	public AudioSource bgAudio;
	public int volBGM;
	public int volFX;
	
	private string strBG = string.Empty;
	
	public void playBG( string strFile ) {
		// The clip is loaded and restarted only when the name changes, so repeating the current
		// track does not restart it.
		if ( this.strBG != strFile ) {
			this.strBG = strFile;
			
			bgAudio.clip = Resources.Load ("Sounds/" + strFile ) as AudioClip;				
			bgAudio.loop = true;
			flushBGMVolume();
            bgAudio.Play();
		}
	}
	
	public void flushBGMVolume() {
		// Reads the percentage from Ctrl.theSoundMgr, not from this instance; 50 gives 0.5.
		bgAudio.volume = (float)Ctrl.theSoundMgr.volBGM / 100.0f;
	}
	
	public void playFX( int idx, float speed ) {
		// Scans every child instead of indexing soundClip, relying on each child being named by
		// its index. speed sets the pitch, so 2.0 plays faster and higher.
		foreach ( Transform t in this.obj.transform	) {
			if ( t.name == idx.ToString() ) {
				t.gameObject.audio.pitch	 = speed;
				t.gameObject.audio.volume	 = (float)Ctrl.theSoundMgr.volFX / 100.0f;
				t.gameObject.audio.Play();
			}
		}
	}
	
	public void playFX( int idx ) {
		playFX( idx, 1.0f );
	}
	
	public void StopFX( int idx ) {
		foreach ( Transform t in this.obj.transform	) {
			if ( t.name == idx.ToString() ) {
				if( t.gameObject.audio.isPlaying)
					t.gameObject.audio.Stop();
			}
		}
	}

	public void StopFX( )
	{
		foreach (Transform t in this.obj.transform	)
		{
			// Stops only the children; bgAudio sits on this object itself and keeps playing.
			if (t.gameObject.audio.isPlaying)
				t.gameObject.audio.Stop();
		}
	}
}
