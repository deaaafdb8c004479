/*
 * Spawns a star display under this object's RectTransform. It prefers a prefab already held by the
 * current UiState and falls back to Resources.Load when the state isn't a UiState or holds no
 * MonoBehaviour under that name. It returns the StarDisplay component, or null when the parent,
 * prefab or spawned object is missing.
 */
using UnityEngine;
using UserInterface;
using UserInterface.System;

public class StarDisplaySpawn : MonoBehaviour
{
	private const string _STAR_DISPLAY_RESOURCE = "StarDisplayBase";
	
	public StarDisplay Spawn()
	{
		RectTransform parent = GetComponent<RectTransform>();
	    if(parent == null)
		{
			return null;
		}
	
		MonoBehaviour display;
	
		if(StateMachine.State is UiState)
		{
			UiState state = StateMachine.State as UiState;
			Object stateLoad = state.GetResource(_STAR_DISPLAY_RESOURCE);
		
			if(stateLoad is MonoBehaviour)
			{
				display = stateLoad as MonoBehaviour;
			}
			else
			{
				display = Resources.Load<MonoBehaviour>(_STAR_DISPLAY_RESOURCE);
			}
		}
		else
		{
			display = Resources.Load<MonoBehaviour>(_STAR_DISPLAY_RESOURCE);
		}
		
		if(display == null)
		{
			return null;
		}

		MonoBehaviour spawned = MainCanvas.Add<MonoBehaviour>(display, parent, "OptionsMenu", false);
		if(spawned == null)
		{
			return null;
		}
		return spawned.GetComponent<StarDisplay>();
	}
}
