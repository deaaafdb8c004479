/*
 * Startup state that survives scene loads and makes itself the state machine's current state.
 * BeginState fetches config when the server is reachable and a fetch is needed; otherwise it marks
 * loading done at once. Update then polls each frame. Once loading is done and no old-version
 * popup is up, it either spawns that popup or fades to FirstLoadState, and _loading keeps that
 * fade to a single call.
 */
using ParseModule;
using UnityEngine;
using UserInterface;
using UserInterface.System;

public class InitState : MonoBehaviour, IState
{
	private bool _loaded;
	private bool _loading;
	
	public string SceneToLoad
	{
		get
		{
			return null;
		}
	}
	
	private void Start()
	{
		_loaded = false;
		_loading = false;
		DontDestroyOnLoad(gameObject);
		StateMachine.State = this;
	}
	
	private void Update()
	{
		if(!_loaded || _loading || OldVersionPopup.active)
		{
			return;
		}
		if(OldVersionPopup.VersionCheck())
		{
			return;
		}
		_loading = true;
		StateMachine.FadeNewState(new FirstLoadState());
	}
	
	public void BeginState()
	{
		FirstPlayAnalytics.Init();

		if(Reachability.IsServerReachable && ConfigController.ConfigFetchRequired())
		{
			Debug.Log("InitState - BeginState() : Fetch Config.");
			ConfigController.RetrieveConfig( () => {_loaded = true;});
		}
		else
		{
			Debug.Log("InitState - BeginState() : Config fetch not required or server not reachable.");
			_loaded = true;
		}
	}
	
	public void EndState()
	{
		Destroy(gameObject);
	}
	
	public void Escape()
	{
	}
}
