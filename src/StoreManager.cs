/*
 * Runs a coin store screen: it shows the wallet balance, schedules and shows a coin-pack sale at a
 * random time, shows a holiday sale inside a fixed date window, and grants bonus coins after
 * purchases. Start registers two callbacks with the IAPBazzar singleton, and OnDestroy removes
 * them. Sale state is kept in SaveSystem keys SaleDateTime, SaleType and SalePer. SetSale writes
 * these keys, and ShowSale, HideSale and the balance callback read them. ShowSale runs from Start
 * only if the store is already initialized, and otherwise from onSoomlaStoreInitialized. When
 * Eeid_Sale is 1, the holiday branch replaces the random sale.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using Soomla.Store;

public class StoreManager : MonoBehaviour {

	//variables
	Text sekeNumber;
	Animator anim;
	public AudioClip kharidSound,giftCoinSound;
	AudioSource audioSource;

	public GameObject coinParticlePrefab,coinParticle;

	public OnSaleBanner[] OnSaleBanners;
	public GameObject onSaleNotif;
	public GameObject EeidNotif,shopIcon;

	/// <summary>
	/// onSaleAmount holds the value GetCurrencyPackPriceById returns for the current sale pack. It
	/// is -1 until ShowSale sets it and 0 after HideSale, so the sale bonus in
	/// onCurrencyBalanceChanged needs it to be positive. Eeid_Sale is 1 only when SetEeidSale finds
	/// the current time inside the holiday window.
	/// </summary>
	int onSaleAmount=-1,Eeid_Sale;

	public GameObject EeidiButton;

	//start method, register listeners to IAPBazzar singleton, gets wallet balance
	void Start()
	{
		print("Start "+this);
		IAPBazzar.instance.AddToSoomlaStoreInitializedListeners(onSoomlaStoreInitialized);
		IAPBazzar.instance.AddToCurrencyBalanceChangedListeners(onCurrencyBalanceChanged);

		//get anim
		anim = GetComponent<Animator>();
		//get wallet balance
		sekeNumber = GameObject.FindGameObjectWithTag("SekeNumber").GetComponent<Text>();
		if(sekeNumber!=null)
		{
			// The label is seeded with the real balance because UpdateSekeText parses its text as
			// the starting number of its count.
			sekeNumber.text=string.Empty+IAPBazzar.instance.GetItemBalance("currency_seke");
		}

		audioSource=gameObject.AddComponent<AudioSource>();

		// SetEeidSale is the only place Eeid_Sale is set, so it must run before the check below.
		SetEeidSale();

		if(Eeid_Sale==1)
		{
			ShowEeidSale();
		}
		else
		{
			SetSale();
			// If the store isn't initialized yet, onSoomlaStoreInitialized calls ShowSale later.
			if(IAPBazzar.instance.soomlaInitialized)
			ShowSale();
		}
	}


	//per frame routines
	void Update()
	{
	}

	/// <summary>
	/// A new sale is scheduled only when none is stored or the stored start is at least two days in
	/// the past; with no stored value, the start counts as two days back so the check passes.
	/// Example: the new start is today's midnight plus 4 to 10 days (the int Random.Range upper
	/// bound is exclusive) plus 12 hours, type 0–3 picks the pack, and percent 2–5 later becomes a
	/// 20–50% bonus.
	/// </summary>
	void SetSale()
	{
		DateTime SaleTime;
		if(SaveSystem.GetString("SaleDateTime",string.Empty)!=string.Empty)
		{
			// DateTime.Parse reads back the string written by ToString below, and both use the
			// current culture.
			SaleTime = DateTime.Parse(SaveSystem.GetString("SaleDateTime",string.Empty));
		}
		else
		{
			SaleTime=DateTime.Now.AddDays(-2);
		}

		if(DateTime.Compare(DateTime.Now,SaleTime.AddDays(2))>=0)
		{
			print("SetingSale");
			SaleTime=DateTime.Today.AddDays(UnityEngine.Random.Range(4,11));
			SaleTime=SaleTime.AddHours(12);
			SaveSystem.SetString("SaleDateTime",SaleTime.ToString());
			SaveSystem.SetInt("SaleType",UnityEngine.Random.Range(0,4));
			SaveSystem.SetInt("SalePer",UnityEngine.Random.Range(2,6));
			SetSaleNotif(SaleTime);
			print("Seting Sale for : "+SaleTime.ToString());
			print("Sale Type is : "+SaveSystem.GetInt("SaleType",-1));
			print("Sale Percent is : "+SaveSystem.GetInt("SalePer",-1));
		}
		else
		{
			print("we alredy have sale on : "+SaleTime.ToString());
			print("Sale Type is : "+SaveSystem.GetInt("SaleType",-1));
		}
	}

	/// <summary>
	/// Schedules two local notifications, id 3 at the sale start and id 5 eleven hours later, one
	/// hour before the 12-hour window that ShowSale uses closes. Each delay is the number of
	/// seconds from now, truncated to long.
	/// </summary>
	void SetSaleNotif(DateTime SaleDateTime)
	{
		//id : 3
		LocalNotification.SendNotification(3,(long)SaleDateTime.Subtract(DateTime.Now).TotalSeconds,
			"تخفیف" ,"تخفیف در خرید سکه!تا 12 ساعت!",new Color32(0xff,0x44,0x44,255),			
			true,true,true,"app_icon");
		//id : 5
		LocalNotification.SendNotification(5,(long)SaleDateTime.AddHours(11).Subtract(DateTime.Now).TotalSeconds,
			"تخفیف" ,"یک ساعت تا اتمام تخفیف بسته سکه!",new Color32(0xff,0x44,0x44,255),			
			true,true,true,"app_icon");

	}

	/// <summary>
	/// A sale is live strictly between the stored start and 12 hours later, and only while SaleType
	/// isn't -1. Example: with a start at 12:00 and the time now 15:00, the timer gets 32400
	/// seconds and calls HideSale when they run out. Once the window has passed, SaleType is reset
	/// to -1.
	/// </summary>
	void ShowSale()
	{
		if(SaveSystem.GetString("SaleDateTime",string.Empty)!=string.Empty)
		{
			DateTime SaleDateTime=DateTime.Parse(SaveSystem.GetString("SaleDateTime",string.Empty));

			if(DateTime.Compare(DateTime.Now,SaleDateTime.AddHours(12))<0
				&& DateTime.Compare(DateTime.Now,SaleDateTime)>0
				&& SaveSystem.GetInt("SaleType",-1)!=-1)
			{
				print("OnSale");
				if(onSaleNotif!=null)
				{
					onSaleNotif.SetActive(true);
					onSaleNotif.GetComponentInChildren<Timer>().StartTimer((int)SaleDateTime.AddHours(12).Subtract(DateTime.Now).TotalSeconds,HideSale);
					shopIcon.SetActive(false);
				}
				// SaleType 0–3 maps to packs 2 through 5. The value stored here is later compared
				// with amountAdded to recognise a purchase of the sale pack.
				switch(SaveSystem.GetInt("SaleType",-1))
				{
				case 0:
					onSaleAmount=IAPBazzar.instance.GetCurrencyPackPriceById("2_pack"); break;
				case 1:
					onSaleAmount=IAPBazzar.instance.GetCurrencyPackPriceById("3_Pack"); break;
				case 2:
					onSaleAmount=IAPBazzar.instance.GetCurrencyPackPriceById("4_pack"); break;
				case 3:
					onSaleAmount=IAPBazzar.instance.GetCurrencyPackPriceById("5_pack"); break;
				default	:
					onSaleAmount=0; break;
				}
				// SaleType also indexes OnSaleBanners, so the order of that array must match the
				// order of the switch.
				OnSaleBanners[SaveSystem.GetInt("SaleType",-1)].ShowSaleBanner(onSaleAmount);

			}
			else if(DateTime.Compare(DateTime.Now,SaleDateTime.AddHours(12))>0)
			{
				SaveSystem.SetInt("SaleType",-1);
			}

		}
	}

	/// <summary>
	/// Runs as the Timer callback when the sale countdown ends. It needs the stored SaleType to
	/// pick the banner to hide, so the reset to -1 must come last.
	/// </summary>
	void HideSale()
	{
		print("* * * * * HideSale * * * * *");
		if(onSaleNotif!=null)
		{
			onSaleNotif.SetActive(false);
			shopIcon.SetActive(true);
		}

		OnSaleBanners[SaveSystem.GetInt("SaleType",-1)].HideSaleBanner();
		onSaleAmount=0;
		SaveSystem.SetInt("SaleType",-1);
	}

	/// <summary>
	/// A stored -1 marks the holiday as over, and later runs then skip the date checks. Inside the
	/// window Eeid_Sale becomes 1, after the window -1 is stored, and before the window nothing
	/// changes.
	/// </summary>
	void SetEeidSale()
	{
		if(SaveSystem.GetInt("Eeid_Sale",0)!=-1)
		{
		if(DateTime.Compare(DateTime.Now,DateTime.Parse("03/12/2016"))>0 
			&& DateTime.Compare(DateTime.Now,DateTime.Parse("04/2/2016"))<0)
		{
			Eeid_Sale=1;
		}
		else if(DateTime.Compare(DateTime.Now,DateTime.Parse("04/2/2016"))>0)
		{
			print("* * * * * * Eide Tamom Shod * * * * *");
			SaveSystem.SetInt("Eeid_Sale",-1);
		}
		else
		{
			print("* * * * * * Eide nashode * * * * *");
		}
		}
	}

	/// <summary>
	/// Switches every banner to its holiday look, swaps the shop icon for the holiday notice, and
	/// shows EeidiButton only while FirstEeidi is still 0.
	/// </summary>
	void ShowEeidSale()
	{
		if(Eeid_Sale==1)
		{
		foreach(OnSaleBanner banner in OnSaleBanners)
		{
			banner.ShowEeidSaleBanner();
		}
		shopIcon.SetActive(false);
		EeidNotif.SetActive(true);
		// The cast truncates, so 3.7 days left displays as 3.
		int DaysToEeid=(int)(DateTime.Parse("04/2/2016").Subtract(DateTime.Now).TotalDays);
		EeidNotif.GetComponentInChildren<Text>().text="زور "+DaysToEeid;

			if(SaveSystem.GetInt("FirstEeidi",0)==0)
			{
				EeidiButton.SetActive(true);
			}
		}
	}

	//method to listen to soometlstoreintialize
	public void onSoomlaStoreInitialized()
	{
		//gets wallet balance from soomla
		print("onSoomlaStoreInitialized "+this);
		// Runs when the store reports it is initialized. It refreshes the balance and shows
		// whichever sale applies, which covers the case where Start ran too early to call
		// ShowSale.
		if(sekeNumber!=null)
		{
			sekeNumber.text=string.Empty+IAPBazzar.instance.GetItemBalance("currency_seke");
		}
		if(Eeid_Sale==1)
		{
			ShowEeidSale();
		}
		else
		{
			ShowSale();
		}
	}

	//method to handle after a purchess is done
	public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded) {

		// Only the seke currency is handled. The label animation, particles and sound need a
		// balance label, but the sale and holiday bonuses below are granted either way.
		if(virtualCurrency.ItemId=="currency_seke")
		{
			if (sekeNumber!=null)
			{
				//if the store is visible
				StopCoroutine("UpdateSekeText");
				// Stopping the running count first means two coroutines never write the label at
				// once; the new count starts from whatever number the label shows now.
				StartCoroutine("UpdateSekeText", balance);

				if(amountAdded>0)
				{
				// One particle object is created on first use, then moved to IAPBazzar's coin
				// position and replayed each later time.
				if(coinParticle==null)
					{
						coinParticle=Instantiate(coinParticlePrefab,IAPBazzar.instance.coinParticlePosition,Quaternion.identity);
					}
				else
				{
					coinParticle.transform.position=IAPBazzar.instance.coinParticlePosition;
					coinParticle.GetComponent<ParticleSystem>().Play();
				}
					FindObjectOfType<ParticleAttractor>().pSys=coinParticle.GetComponent<ParticleSystem>();

					//play sound by size

					if(amountAdded >= IAPBazzar.instance.GetCurrencyPackPriceById("1_pack"))
					{
						// An amount at least as large as the 1_pack value gets the purchase sound;
						// smaller additions get the gift sound.
						audioSource.PlayOneShot(kharidSound);
					}
					else
					{
						audioSource.PlayOneShot(giftCoinSound);
					}
					
				}
				
				
			}

			// SalePer is stored as 2–5, so per is 0.2–0.5. Example: onSaleAmount 1000 with SalePer
			// 3 gives 300 extra coins.
			if(amountAdded==onSaleAmount && onSaleAmount>0)
			{
				float per=SaveSystem.GetInt("SalePer",0)/10f;
				IAPBazzar.instance.GiveItem("currency_seke",(int)(onSaleAmount*per),false);
				print("Sale percent is: "+per+". Sale amount is: "+onSaleAmount);
			}

			// During the holiday sale, any addition equal to the CurrencyAmount of a seke pack
			// earns amountAdded+1 extra coins; a 500-coin pack, for example, adds 501 more.
			if(Eeid_Sale==1)
			{
				foreach(VirtualCurrencyPack pack in StoreInfo.CurrencyPacks)
				{
					if(pack.CurrencyAmount==amountAdded && pack.CurrencyItemId=="currency_seke")
					{
						IAPBazzar.instance.GiveItem("currency_seke",amountAdded+1,false);
						break;
					}
				}
			}

		}


	}

	/// <summary>
	/// Counts the label from its shown number up to currentBalance. The count lasts from 0.5 s for
	/// no change to 2 s for 2000 or more coins, since Mathf.Lerp clamps. The wait before it is 2 s
	/// minus that time, so the count ends about 2 s after the start if later frames take as long as
	/// the current one. Example: 1000 coins at 60 fps gives 1.25 s, 75 steps of about 13.3 coins,
	/// after a 0.75 s wait.
	/// </summary>
	IEnumerator UpdateSekeText(int currentBalance)
	{
		float lastSekeBalance=int.Parse(sekeNumber.text);
		int inAmount=currentBalance-(int)lastSekeBalance;
		float inTime=Mathf.Lerp(0.5f,2f,inAmount/2000f);
		int numberOfSteps=(int)(inTime/Time.deltaTime);
		float addAmount=(float)inAmount/numberOfSteps;

		yield return new WaitForSeconds(2f-inTime);

		for(int i=0;i<numberOfSteps;i++)
		{
			lastSekeBalance+=addAmount;
			sekeNumber.text=string.Empty+(int)lastSekeBalance;
			// The last step writes the exact balance, which removes any float rounding from the
			// running sum.
			if(i==numberOfSteps-1)
			{
				sekeNumber.text=string.Empty+currentBalance;
			}
			yield return null;
		}
	

	}

	//purchess method for 1st package
	public void on1_PackClicked()
	{
		// Each button passes its pack ID straight to BuyItem. The IDs, including the capital P in
		// "3_Pack", match those used in ShowSale.
		IAPBazzar.instance.BuyItem("1_pack");
	}

	//purchess method for 2nd package
	public void on2_PackClicked()
	{
		IAPBazzar.instance.BuyItem("2_pack");
	}

	//purchess method for 3rd package
	public void on3_PackClicked()
	{
		IAPBazzar.instance.BuyItem("3_Pack");
	}

	//purchess method for 4th package
	public void on4_PackClicked()
	{
		IAPBazzar.instance.BuyItem("4_pack");
	}

	//purchess method for 5th package
	public void on5_PackClicked()
	{
		IAPBazzar.instance.BuyItem("5_pack");
	}

	//parameter of animation is triggered
	public void OpenStore()
	{
		// Only sets the Animator bool "open"; nothing here clears it.
		anim.SetBool("open",true);
	}

	public void OnDestroy()
	{
		// Removes both callbacks registered in Start, so the singleton keeps no handler of this
		// destroyed object. The step is skipped when no instance exists.
		if(IAPBazzar.instance!=null)
		{
		IAPBazzar.instance.RemoveToSoomlaStoreInitializedListeners(onSoomlaStoreInitialized);
		IAPBazzar.instance.RemoveToCurrencyBalanceChangedListeners(onCurrencyBalanceChanged);
		}
	}
}
