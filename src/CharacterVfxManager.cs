/*
 * Registers each effect script from characterVfxScripts under its class name. Effects are then
 * shown, hidden, paused or resumed by that name. Shown effects are tracked in a list, so Reset,
 * Pause and Unpause reach only those.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterVfxManager : MonoBehaviour
{
	public abstract class AbstractCharacterVfx : MonoBehaviour
	{
		public abstract void Show();
		public abstract void Hide();
		public abstract void Pause();
		public abstract void Unpause();
	}

	public MonoBehaviour[] characterVfxScripts;
	
	private Dictionary<string, AbstractCharacterVfx> charcterVfx;
	private List<AbstractCharacterVfx> activeCharacterVfx;
	
	private void Awake()
	{
		activeCharacterVfx = new List<AbstractCharacterVfx>();
		charcterVfx = new Dictionary<string, AbstractCharacterVfx>();
		
		for (int aI = 0; aI < characterVfxScripts.Length; aI++)
		{
			// Keys are runtime type names, so each effect class may appear only once, because
			// Dictionary.Add throws on a repeated key.
			charcterVfx.Add(characterVfxScripts[aI].GetType().Name, characterVfxScripts[aI] as AbstractCharacterVfx);
		}
	}
	
	public void ShowCharacterVFX(string vfxName)
	{
		if (!charcterVfx.ContainsKey(vfxName))
			return;
		
		// Showing the same name twice adds it to the list twice, and one Hide call removes only
		// one entry.
		activeCharacterVfx.Add(charcterVfx[vfxName]);
		charcterVfx[vfxName].Show();
	}
	
	public void HideCharacterVFX(string vfxName)
	{
		if (!charcterVfx.ContainsKey(vfxName))
			return;
		
		activeCharacterVfx.Remove(charcterVfx[vfxName]);
		charcterVfx[vfxName].Hide();
	}
	
	public void Reset() 
	{
		while (activeCharacterVfx.Count > 0)
		{
			activeCharacterVfx[0].Hide();
			activeCharacterVfx.RemoveAt(0);
		}
	}
	
	public void Pause()
	{
		for (int aI = 0; aI < activeCharacterVfx.Count; aI++)
		{
			activeCharacterVfx[aI].Pause();
		}
	}
	
	public void Unpause()
	{
		for (int aI = 0; aI < activeCharacterVfx.Count; aI++)
		{
			activeCharacterVfx[aI].Unpause();
		}
	}
}
