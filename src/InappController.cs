using UnityEngine;

/// <summary>
/// In-app purchases: asks the store for a product and grants it once the store says it is paid.
/// </summary>
public class InappController : MonoBehaviour {

	public static string _chickenWarrior = "chicken_warrior";
	public static string _30000Gold = "gold_30000";
	public static string _80000Gold = "gold_80000";
	public static string _200000Gold = "gold_200000";
	public static string _600Diamond = "diamond_600";
	public static string _1500Diamond = "diamond_1500";
	public static string _3500Diamond = "diamond_3500";

	public static void BuyProductID(string productId){
		AppStore.Purchase(productId, OnPurchase);
	}

	static void OnPurchase(string productId, bool paid){
		if(!paid){
			MobileNativeMessage _mesg = new MobileNativeMessage("Opps", "The purchase was not completed!");
			return;
		}
		if(productId == _30000Gold)
			GameVarriables._playerGold += 30000;
		else if(productId == _80000Gold)
			GameVarriables._playerGold += 80000;
		else if(productId == _200000Gold)
			GameVarriables._playerGold += 200000;
		else if(productId == _600Diamond)
			GameVarriables._diamondTotal += 600;
		else if(productId == _1500Diamond)
			GameVarriables._diamondTotal += 1500;
		else if(productId == _3500Diamond)
			GameVarriables._diamondTotal += 3500;
		// The screen the bird was bought on grants it: an open pause dialog, or the map, which also
		// shows the new amounts.
		if(productId == _chickenWarrior)
			foreach(PauseDialog pause in FindObjectsOfType(typeof(PauseDialog)) as PauseDialog[])
				pause.BuyPet();
		foreach(UISelectMapController map in FindObjectsOfType(typeof(UISelectMapController)) as UISelectMapController[]){
			if(productId == _chickenWarrior)
				map.BuyBirdSuccess();
			else
				map.RefeshCoinAndDiamond();
		}
	}
}
