/*
 * Defines three popups and a tappable chest that grants an animal skin. At Start the chest checks
 * the wallet's durable purchases. If the skin is owned, the chest snaps to the last frame of its
 * open clip. Otherwise the chest looks up the product and shakes at random intervals unless
 * Locked. Clicking a locked chest shows a localized text popup. Clicking an unlocked chest opens
 * it and records the purchase, then shows an UnlockAnimalPopup. When the asset library reports
 * that a download is needed, a DownloadPopup comes first.
 */
using ParseModule;
using Purchasing;
using I2.Loc;
using System.Collections;
using UnityEngine;
using UserInterface.System;
using UserInterface;

/// <summary>
/// Carries a title, message, button label and optional callback for the "GenericTextPopup" UI. The
/// constructor without a button argument sets the label to an empty string.
/// </summary>
public class GenericTextPopup : Popup
{
    protected override string UiToLoad
    { get { return "GenericTextPopup"; } }
    
    // Constructor
    public GenericTextPopup(string title, string message, System.Action callback = null)
    {
        Title = title;
        Message = message;
        Button = string.Empty;
        _callback = callback;
    }
    
    public GenericTextPopup(string title, string message, string button, System.Action callback = null)
    {
        Title = title;
        Message = message;
        Button = button;
        _callback = callback;
    }
    
    public string Title { get; private set; }
    public string Message { get; private set; }
    public string Button { get; private set; }
    private readonly System.Action _callback;
    
    /// <summary>
    /// Runs the callback only when one was given.
    /// </summary>
    public void UseCallback()
    {
        if (_callback != null)
        {
            _callback();
        }
    }
}

public class DownloadPopup : Popup
{
    protected override string UiToLoad
    { get { return "DownloadPopup"; } }

    // Constructor
    public DownloadPopup(System.Action onComplete)
    {
        _onComplete = onComplete;
    }
    
    public void Completed()
    {
        Debug.Log("Download Complete");
        if (_onComplete != null)
        {
            _onComplete();
        }
    }
    
    /// <summary>
    /// Overriding with an empty body means escape input cannot close this popup, so it ends through
    /// Completed.
    /// </summary>
    public override void Escape()
    {
        	//Cannot Escape
    }
    
    private readonly System.Action _onComplete;
}

public class UnlockAnimalPopup : Popup
{
	protected override string UiToLoad
	{ get { return "UnlockAnimalPopup"; } }

	// Constructor
	public UnlockAnimalPopup(AnimalProduct product)
	{
		Product = product;
	}
	
	public AnimalProduct Product { get; private set; }
}

public class Chest : MonoBehaviour
{
	public Animation anim;
	public AnimationClip[] shakes;
	public AnimationClip open;
	private bool opened;
	public GameObject particles;
	public GameObject lockedParticles;
	// sound
	public AudioSource source;
	public AudioClip[] clips;

	public float minFreq = 2;
	public float maxFreq = 6;

	public string animalId;
	private UnlockableProduct _product;

	public int quest;

	void Start()
	{
		if(ParseModule.WalletController.Wallet.DurablePurchases.Contains(animalId))
		{
			opened = true;
			lockedParticles.SetActive(false);
			// sets the animation last frame
			foreach(AnimationState state in anim)
			{
				if(state.clip == open)
				{
					state.normalizedTime = 1;
					break;
				}
			}
			anim.clip = open;
			anim.Play();
			// Sample evaluates the state right away, so the chest shows its opened pose without
			// playing the clip through.
			anim.Sample();
		}
		else
		{
			// The as cast yields null when the entry is not an UnlockableProduct, and Locked
			// treats null as locked.
			_product = ProductList.AllProducts.ContainsKey(animalId) ? ProductList.AllProducts[animalId] as UnlockableProduct : null;
			if(!Locked()) StartCoroutine(Shake());
		}
	}

	private IEnumerator Shake()
	{
		while(!opened)
		{
			// One random index picks both the shake clip and its sound, so clips must have at
			// least as many entries as shakes.
			int shake = Random.Range(0, shakes.Length);
			anim.clip = shakes[shake];
			anim.Play();
			source.clip = clips[shake];
			source.Play();
			// The next shake waits for the current clip to finish, then for a random pause between
			// minFreq and maxFreq.
			yield return new WaitForSeconds(anim.clip.length);
			yield return new WaitForSeconds(Random.Range(minFreq, maxFreq));
		}
	}

	void OnMouseDown()
	{
		if(opened)
			return;

		if(Locked())
		{
			PopupMachine.Spawn(new GenericTextPopup(ScriptLocalization.Get("CHEST_Title"),
			                                        ScriptLocalization.Get("CHEST_Subtext"),
			                                        ScriptLocalization.Get("CHEST_Button")));
			return;
		}

		// Setting this also ends the Shake loop at its next check.
		opened = true;

		// Any partly played shake jumps to its end, and Sample applies that pose before the open
		// clip starts.
		foreach(AnimationState state in anim)
		{
			if(state.normalizedTime > 0)
				state.normalizedTime = 1;
		}
		anim.Sample();

		anim.clip = open;
		anim.Play();
		particles.SetActive(true);

		if(ProductList.AllProducts.ContainsKey(animalId))
		{
			AnimalProduct product = ProductList.AllProducts[animalId] as AnimalProduct;
			
			if(product == null)
				return;

			ParseModule.WalletController.AddDurablePurchase(product.id);
			
			if(ParseModule.AssetLibrary.IsDownloadRequired())
			{
				// Apply, the availability update and the unlock popup wait until the download
				// popup reports completion.
				PopupMachine.Spawn(new DownloadPopup(() =>
				                                     {
					product.Apply();
					PathMediator.AddAvailableAnimal(product.UniqueId);
					PopupMachine.Spawn(new UnlockAnimalPopup(product));
				}));
			}
			else
			{
				PathMediator.AddAvailableAnimal(product.UniqueId);
				PopupMachine.Spawn(new UnlockAnimalPopup(product));
			}
		}
		else
		{
			Debug.LogError(string.Format("Product for skin {0} has not been defined", animalId));
		}
	}

	/// <summary>
	/// Counts as locked with no product, or when unlocked progress has quest equal to its map's
	/// QuestAmount. Otherwise the chest is locked while the global quest number is below this
	/// chest's quest. For example, quest 12 against global number 10 is locked.
	/// </summary>
	private bool Locked()
	{
		if(_product == null)
		{
			return true;
		}

		LevelData progress = StorageMediator.UnlockedProgress;
		if(progress.quest == MapConstants.QuestAmount(progress.map))
		{
			return true;
		}

		return MapConstants.GlobalQuestNumber(progress.map, progress.quest) < quest;
	}
}
