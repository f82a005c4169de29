/*
 * Gives money for houses: Start resets the stored "Money" value and takes the first house's health
 * as full health, and each CalculateHouseIncome call adds health-scaled income for every house
 * under this object and shows a floating label over each.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Currency : MonoBehaviour {
	ArrayList houses;
	int maximumHealth;

	[Header("Values for determining income")]
	public int maximumIncome = 100;
	public int setFirstAmountOfMoney;
	public GameObject moneyFeedbackPrefab;
	public Transform moneyFeedbackHolder;

	// Use this for initialization
	void Start () {
		// Set the value of 'Money'
		PlayerPrefs.SetInt("Money", setFirstAmountOfMoney);

		// Find all houses
		houses = new ArrayList();
		PlacementProperties[] objects = GetComponentsInChildren<PlacementProperties>();

		foreach(PlacementProperties i in objects) {
			// A house is a Blockade child whose objectName is exactly "House".
			if(i.type == PlacementProperties.ObjectTypes.Blockade && i.objectName == "House") houses.Add(i);
		}

        // Truncated to int, this is the divisor for every house's share, so a house with more
        // health than the first one earns more than maximumIncome.
        maximumHealth = (int) ((PlacementProperties)houses[0]).health;
	}

    public void CalculateHouseIncome() {
        // Find all houses
        houses = new ArrayList();
        PlacementProperties[] objects = GetComponentsInChildren<PlacementProperties>();
        float income = 0;
        foreach (PlacementProperties i in objects) {
            if (i.type == PlacementProperties.ObjectTypes.Blockade && i.objectName == "House") {
                    // Health is a float, so this is not integer division: health 50 of 100 with
                    // maximumIncome 100 adds 50.
                    income += (i.health / maximumHealth) * maximumIncome;

				GameObject text = Instantiate(moneyFeedbackPrefab);
				text.GetComponent<MoneyFeedbackBehaviour>().creator = i.transform;
				text.transform.SetParent(moneyFeedbackHolder, false);
				text.transform.position = Camera.main.WorldToScreenPoint(i.transform.position);
				text.GetComponent<Text>().text = "$" + ((int) ((i.health / maximumHealth) * maximumIncome)).ToString();
            }
        }

        // The float total is truncated only here, so it can differ from the sum of the labels,
        // which each truncate their own share.
        PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + (int)income);
    }
}
