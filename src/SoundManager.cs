/*
 * Routes race audio. At start it sets music and effects volumes from the saved settings and
 * collects the engine, effects and slip AudioSources of each computer kart into parallel lists.
 * Every 0.3 s after that it keeps engine sound only on the karts racing next to the player. Weapon
 * sounds go through the same effects sources in PlayWeaponEffect, or through a throwaway object in
 * ForcePlay. The option and time-control methods mute, restore, stop and restart these sources;
 * they rely on Start having filled playerKart, playerEffectsAS and the lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Groups the three AudioSources taken from one computer kart's AICarv3, so they can be enabled,
/// muted or stopped together.
/// </summary>
class KartAudio
{
	public AudioSource engineAS;
	public AudioSource effectsAS;
	public AudioSource slipAS;
}

public class SoundManager : MonoBehaviour {

	AudioSource MusicAS;

	GameObject playerKart;
	/// <summary>
	/// The player kart's effects source, shared by PlayWeaponEffect, GetPlayerKartVolume and
	/// PauseSoundEffects; Start sets it only when the player kart is found among the
	/// CPUPlayer-tagged objects.
	/// </summary>
	AudioSource playerEffectsAS;
	PositionerManager posMngrScript;
	System.Collections.ArrayList positionsPlayers;
	
	public float musicVolume = 1f;
	public float effectsVolume = 1f;
	
	#region Sounds
    
	[CommentAttribute("Sonidos generales de los coches","","Color.magenta", 7)]
	public int Comment1; // Variable solo de comentario
	
	public AudioClip		Derrape;					//	Se ha derrapado
	public AudioClip		Frenada;					//	Se ha frenado
	public AudioClip		Pickup;						//	Se ha cogido un objeto
	
	[CommentAttribute("Sonidos al lanzar las armas recogidas","","Color.magenta", 7)]
	public int Comment2; // Variable solo de comentario
    
	public AudioClip		Turbo;						//	Se acelera
	public AudioClip		TurboDoble;					//  Se acelera doble
	public AudioClip		Tirachinas;					//	Lanzar Slingshot
	public AudioClip		GloboFalso;					//	Lanzar Confusion ball
	public AudioClip		Tornado;					//	Lanzar Tornado
	public AudioClip		Pintura;					//	Lanzar Pintura
	public AudioClip		LataAceite;					//	Lanzar Oil Can
	public AudioClip		BOOM;						//	Lanzar Boomerang
    public AudioClip        TNT;                        //	Lanzar TNT Soda
    
    [CommentAttribute("Sonidos al recibir las armas lanzadas por otros jugadores","","Color.magenta", 7)]
	public int Comment3; // Variable solo de comentario

    public AudioClip		TirachinasDmg;				//	Recibir dmg Slingshot
	public AudioClip		GloboFalsoDmg;				//	Recibir dmg Confusion ball
	public AudioClip		TornadoDmg;					//	Recibir dmg Tornado
	public AudioClip		PinturaDmg;					//	Recibir dmg Pintura
	public AudioClip		LataAceiteDmg;				//	Recibir dmg Oil Can
	public AudioClip		BOOMDmg;					//	Recibir dmg Boomerang
    public AudioClip        TNTDmg;                     //	Recibir dmg TNT Soda
    
    #endregion
    
	/// <summary>
	/// Reflects the last volume written to the player's effects source: effectsVolume after Start
	/// or EnableSoundEffects, 0 after DisableSoundEffects.
	/// </summary>
	public float GetPlayerKartVolume()
	{
		return playerEffectsAS.volume;
	}
    
	/// <summary>
	/// Parallel lists: entry i of kartsAudioSources belongs to the kart at IAkarts[i], because
	/// Start adds to both in the same iteration, and every loop below indexes both with the same i.
	/// </summary>
	List<KartAudio>         kartsAudioSources = new List<KartAudio>();
	List<Transform>         IAkarts           = new List<Transform>();
    
	void Start ()
    {


        // Saved settings override the inspector volumes only when the Singleton instance exists.
        if (Singleton.GetInstance() != null)
        {
            musicVolume = Singleton.GetInstance().volumeMusic;
            effectsVolume = Singleton.GetInstance().volumeFX;
        }
		
		MusicAS = Camera.main.GetComponentInChildren<AudioSource>();
        MusicAS.volume = musicVolume;
        // A music volume of exactly zero disables the source outright instead of leaving it
        // playing silently.
        if (musicVolume == 0.0f)
        {
            MusicAS.enabled = false;
        }
        
		posMngrScript = GameObject.Find("_PositionerMngr").GetComponent<PositionerManager>();
		positionsPlayers = posMngrScript.GetPositionerList();

        if (Singleton.isMultiplayer)
        {
            playerKart = GameObject.FindGameObjectWithTag("TrackLogic").GetComponent<StartLevelMP>().PlayerCar;
        }
        else
        {
            playerKart = GameObject.FindGameObjectWithTag("TrackLogic").GetComponent<StartLevel>().PlayerCar;
        }
        
		// Se recorren todos los IAkarts
        GameObject[] iaKartsPlayers = GameObject.FindGameObjectsWithTag("CPUPlayer");
		
        // One pass sorts the tagged karts: every kart other than the player gets its AICarv3
        // sources registered at effectsVolume, while the player kart's PlayerControllerFinal1
        // sources are enabled (unless effects are muted) and set to the same volume.
        for(int i = 0; i < iaKartsPlayers.Length; ++i)
        {
			if (playerKart != iaKartsPlayers[i])
			{
                KartAudio tmpKartAudio = new KartAudio();

                IAkarts.Add(iaKartsPlayers[i].transform);
                tmpKartAudio.engineAS = iaKartsPlayers[i].GetComponent<AICarv3>().engineAS;
                tmpKartAudio.effectsAS = iaKartsPlayers[i].GetComponent<AICarv3>().effectsAS;
                tmpKartAudio.slipAS = iaKartsPlayers[i].GetComponent<AICarv3>().slipAS;

                tmpKartAudio.engineAS.volume = effectsVolume;
                tmpKartAudio.effectsAS.volume = effectsVolume;
                tmpKartAudio.slipAS.volume = effectsVolume;

                kartsAudioSources.Add(tmpKartAudio);
			}
			else // Es el player
			{
                if (effectsVolume != 0.0f)
                {
                    iaKartsPlayers[i].GetComponent<PlayerControllerFinal1>().engineAS.enabled = true;
                    iaKartsPlayers[i].GetComponent<PlayerControllerFinal1>().effectsAS.enabled = true;
                    iaKartsPlayers[i].GetComponent<PlayerControllerFinal1>().slipAS.enabled = true;
                }

                iaKartsPlayers[i].GetComponent<PlayerControllerFinal1>().engineAS.volume = effectsVolume;
                iaKartsPlayers[i].GetComponent<PlayerControllerFinal1>().effectsAS.volume = effectsVolume;
                iaKartsPlayers[i].GetComponent<PlayerControllerFinal1>().slipAS.volume = effectsVolume;

                playerEffectsAS = iaKartsPlayers[i].GetComponent<PlayerControllerFinal1>().effectsAS;
            }
		}
        // The proximity update starts 5 s after Start and repeats every 0.3 s; with effects muted
        // it never runs, so computer kart sources keep the state Start gave them.
        if (effectsVolume != 0.0f)
        {
		    InvokeRepeating("UpdateKartzSounds", 5f, 0.3f);
        }
	}
    
	void UpdateKartzSounds() //-- Actualizador de sonido que solo reproduce sonido en los IA cercanos al jugador.
	{
		// With three or fewer computer karts there is no proximity filtering: engines stay on,
		// while effects and slip sources are switched off and their clips cleared.
		if(kartsAudioSources.Count <= 3)
		{
			for (int i = 0; i < IAkarts.Count; ++i)
			{
				if(playerKart != kartsAudioSources[i].effectsAS.transform.root)
				{
					kartsAudioSources[i].engineAS.enabled = true;
					kartsAudioSources[i].effectsAS.enabled  = false;
					kartsAudioSources[i].effectsAS.clip     = null;
					kartsAudioSources[i].slipAS.enabled     = false;
				}
			}
		}
		else
		{
			// Picks the two karts nearest the player in race order. Position 1 takes 2nd and 3rd,
			// position 8 takes 7th and 6th, and any other position takes one behind and one ahead.
			// For example, a player in 4th keeps the karts in 5th and 3rd audible.
			int playerPosition = playerKart.GetComponent<PlayerPositioner>().tempPosition;
			Transform adelanteKartPosTemp;
			Transform atrasKartPosTemp;
		
			if(playerPosition == 1)
			{
				adelanteKartPosTemp = posMngrScript.GetCarAtPosition(playerPosition+1).transform;
		        atrasKartPosTemp    = posMngrScript.GetCarAtPosition(playerPosition+2).transform;
		    }
			else if(playerPosition == 8)
			{
				adelanteKartPosTemp = posMngrScript.GetCarAtPosition(playerPosition-1).transform;
		        atrasKartPosTemp    = posMngrScript.GetCarAtPosition(playerPosition-2).transform;
		    }
			else
			{
				adelanteKartPosTemp = posMngrScript.GetCarAtPosition(playerPosition+1).transform;
		        atrasKartPosTemp    = posMngrScript.GetCarAtPosition(playerPosition-1).transform;
 		   }
 		   
			for (int i = 0; i < IAkarts.Count; ++i)
			{		
				// Karts outside that pair are fully silenced on each tick, and clearing the clip
				// drops any weapon sound assigned to them.
				if(IAkarts[i] != adelanteKartPosTemp && IAkarts[i] != atrasKartPosTemp)
				{
					kartsAudioSources[i].engineAS.enabled = false;
					kartsAudioSources[i].effectsAS.enabled  = false;
					kartsAudioSources[i].effectsAS.clip     = null;
					kartsAudioSources[i].slipAS.enabled     = false;
				}
				else
				{
					// Only the engine is switched on; effects and slip sources keep their current
					// enabled state, and a weapon sound still playing is not cut off.
					kartsAudioSources[i].engineAS.enabled   = true;
					if(!kartsAudioSources[i].effectsAS.isPlaying)
						kartsAudioSources[i].effectsAS.clip     = null;
				}
			}
		}
	}
    
	public AudioSource ForcePlay(AudioClip clip, Transform emitter, float volume, float pitch)
	{
		// Creates a one-off emitter parented to the given transform so the sound follows it, and
		// uses linear distance rolloff. Destruction is scheduled after clip.length seconds, so the
		// returned source is only usable until then.
		GameObject tmpGO 		= new GameObject("Audio: "+clip.name);
		tmpGO.transform.position = emitter.position;
		tmpGO.transform.parent   = emitter;
		
		AudioSource tmpASource 	= tmpGO.AddComponent<AudioSource>();
		tmpASource.clip 		= clip;
		tmpASource.volume 		= volume;
		tmpASource.pitch 		= pitch;
		tmpASource.rolloffMode  = AudioRolloffMode.Linear;
		tmpASource.Play();

		Destroy(tmpGO, clip.length);


		return tmpASource;
	}
	//--- PlayWeaponEffect: Reproducir el sonido de un arma en un kart.
	public void PlayWeaponEffect(Transform _kart, AudioClip _clip)
	{
        // When effects are muted the kart sources were never enabled in Start, so nothing is
        // played.
        if (effectsVolume == 0.0f)
        { return; }

		if(playerKart == _kart.gameObject)
		{
			playerEffectsAS.clip     = _clip;
			playerEffectsAS.loop     = false;
			playerEffectsAS.Play();
		}
		else
		{
			// A computer kart plays the weapon sound only while its effects source is enabled.
			// UpdateKartzSounds disables that source for karts away from the player, so their
			// weapon sounds are skipped.
			for (int i = 0; i < IAkarts.Count; ++i)
			{
				if(IAkarts[i] == _kart && kartsAudioSources[i].effectsAS.enabled == true)
				{
					kartsAudioSources[i].effectsAS.clip     = _clip;
					kartsAudioSources[i].effectsAS.loop     = false;
					kartsAudioSources[i].effectsAS.Play();
				}
			}
		}
	}



    // ------- OPTIONS ----------- //
    public void DisableSoundEffects()
    {
        // At zero effects volume everything is already silent, so nothing is changed.
        if (effectsVolume == 0.0f)
        { return; }

        playerKart.GetComponent<PlayerControllerFinal1>().engineAS.volume = 0;
        playerKart.GetComponent<PlayerControllerFinal1>().effectsAS.volume = 0;
        playerKart.GetComponent<PlayerControllerFinal1>().slipAS.volume = 0;

        for (int i = 0; i < IAkarts.Count; ++i)
        {
            if (kartsAudioSources[i].engineAS != null)
            {
                kartsAudioSources[i].engineAS.volume = 0;
            }
            kartsAudioSources[i].effectsAS.volume = 0;
            kartsAudioSources[i].slipAS.volume = 0;
        }
    }

    public void EnableSoundEffects()
    {
        // Unlike DisableSoundEffects this has no zero-volume check; with effectsVolume at 0 it
        // simply writes 0 again.
        playerKart.GetComponent<PlayerControllerFinal1>().engineAS.volume = effectsVolume;
        playerKart.GetComponent<PlayerControllerFinal1>().effectsAS.volume = effectsVolume;
        playerKart.GetComponent<PlayerControllerFinal1>().slipAS.volume = effectsVolume;

        for (int i = 0; i < IAkarts.Count; ++i)
        {
            if (kartsAudioSources[i].engineAS != null)
            {
                kartsAudioSources[i].engineAS.volume = effectsVolume;
            }
            kartsAudioSources[i].effectsAS.volume = effectsVolume;
            kartsAudioSources[i].slipAS.volume = effectsVolume;
        }
    }



    // --------------- TIME CONTROL
    public void PauseSoundEffects()
    {
        if (effectsVolume == 0.0f)
        { return; }

        // Stops the player's effects, engine and slip sources. On computer karts only the enabled
        // engines are stopped, and their effects and slip sources are left as they are.
        playerEffectsAS.Stop();

        playerKart.GetComponent<PlayerControllerFinal1>().engineAS.Stop();
        playerKart.GetComponent<PlayerControllerFinal1>().slipAS.Stop();

        for (int i = 0; i < IAkarts.Count; ++i)
        {
            if (kartsAudioSources[i].engineAS.enabled == true)
            {
                kartsAudioSources[i].engineAS.Stop();
            }
        }
    }

    public void ResumeSoundEffects()
    {
        if (effectsVolume == 0.0f)
        { return; }

        // Only engines restart: the player's engine and those computer kart engines still enabled
        // by UpdateKartzSounds. Effects and slip sources stay stopped until something plays them
        // again.
        playerKart.GetComponent<PlayerControllerFinal1>().engineAS.Play();

        for (int i = 0; i < IAkarts.Count; ++i)
            if (kartsAudioSources[i].engineAS.enabled == true)
            {
                kartsAudioSources[i].engineAS.Play();
            }

    }
}
