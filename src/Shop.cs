/*
 * Runs a car selection shop that keeps money and ownership in PlayerPrefs. WhichCar indexes CArs,
 * Prices and Speeds, so all three need matching lengths. Next and Prev move the index and
 * RefreshCars shows only that car. Every frame, Update refreshes the speed readout, the money
 * total and the price and buy prompts. It also saves the car as CarSelected when it is owned. Buy
 * takes the price from TotalMoney and marks the car with a CarBought plus index key.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
public class Shop : MonoBehaviour
{

    public GameObject[] CArs;

    public int WhichCar;

    public Text TotalMoneyText;

    public int[] Prices;

    public Text PriceText;

    public GameObject LockedImg;

    public GameObject BuyPromt;

    public Text PricePromt;

    public Text PriceComm;

    public Text PriceComm2;

    public GameObject BuySuccessPromt;

    public GameObject YesBuy;

    public GameObject YesMoreCoins;

    public GameObject MoreCOins;

    public Button PlayCarSceneBtn;

    public float[] Speeds;

    public Slider SpeedSlider;

    public Text SpeedText;
    // Start is called before the first frame update
    void Start()
    {
        // Car 0 is always marked owned, so there is always a selectable car.
        PlayerPrefs.SetInt("CarBought0", 1);

        WhichCar = PlayerPrefs.GetInt("CarSelected");

        RefreshCars();
    }

    // Update is called once per frame
    void Update()
    {


        SpeedSlider.value = Speeds[WhichCar];

        SpeedText.text = SpeedSlider.value.ToString();
        // Owned cars become the saved selection as soon as they are viewed, and only they enable
        // the play button.
        if (PlayerPrefs.GetInt("CarBought" + WhichCar.ToString()) == 1)
        {
            PlayerPrefs.SetInt("CarSelected", WhichCar);
            PlayCarSceneBtn.interactable = true;
        }
        else
        {
            PlayCarSceneBtn.interactable = false;

            PlayerPrefs.SetInt("CarBought0", 1);
        }

        // The lock image follows the price label's active state from the previous frame, because
        // the label is changed further down.
        LockedImg.SetActive(PriceText.gameObject.activeSelf);

        TotalMoneyText.text = PlayerPrefs.GetInt("TotalMoney").ToString("n0");


        // The price is hidden for free cars, the saved selection and owned cars; only locked cars
        // with a price reach the buy prompt logic.
        if (Prices[WhichCar] == 0 ||  WhichCar == PlayerPrefs.GetInt("CarSelected") || PlayerPrefs.GetInt("CarBought" + WhichCar.ToString()) == 1)
        {
            PriceText.gameObject.SetActive(false);
        }
        else {
            PriceText.gameObject.SetActive(true);
            PriceText.text = Prices[WhichCar].ToString("n0");


            YesBuy.SetActive(PriceComm.gameObject.activeSelf);
            YesMoreCoins.SetActive(PriceComm2.gameObject.activeSelf);


            if (PlayerPrefs.GetInt("TotalMoney") >= Prices[WhichCar])
            {
                PricePromt.text = Prices[WhichCar].ToString("n0") + "CASH";

                PriceComm.gameObject.SetActive(true);

                PriceComm2.gameObject.SetActive(false);
            }
            else
            {
                // If the player cannot afford the car, the prompt shows the shortfall: for
                // example, price 5000 with 3200 money shows 1,800CASH, formatted with "n0" group
                // separators.
                PricePromt.text = (Prices[WhichCar] - PlayerPrefs.GetInt("TotalMoney")).ToString("n0") + "CASH";

                PriceComm2.gameObject.SetActive(true);

                PriceComm.gameObject.SetActive(false);
            }


        }

       


        

    }


    private void PriceDisplay()
    {
        PriceText.text = Prices[WhichCar].ToString();


    }

    public void OpenMoreCoins()
    {
        MoreCOins.SetActive(true);
    }
    public void CloseMoreCoins()
    {
        MoreCOins.SetActive(false);
    }

    public void ResetGame()
    {
        PlayerPrefs.DeleteAll();
    }

    public void DebugCoins()
    {
        // Adds the current car's price to TotalMoney, which is exactly enough to buy it.
        PlayerPrefs.SetInt("TotalMoney", PlayerPrefs.GetInt("TotalMoney") + Prices[WhichCar]);
    }

    public void CloseBuySuccess()
    {
        BuySuccessPromt.SetActive(false);
    }

    public void Buy()
    {
       
         // The money is checked again here, so a purchase never leaves TotalMoney negative;
         // without enough money, nothing is changed.
         if (PlayerPrefs.GetInt("TotalMoney") >= Prices[WhichCar])
         {
            PlayerPrefs.SetInt("TotalMoney", PlayerPrefs.GetInt("TotalMoney") - Prices[WhichCar]);

            BuyPromt.SetActive(false);

            BuySuccessPromt.SetActive(true);

            PlayerPrefs.SetInt("CarBought" + WhichCar.ToString(),1);
         }
         else
         {
            Debug.Log("NoMoney");
         }
        
       
    }

    public void BuyInitiate()
    {
        BuyPromt.SetActive(true);
    }

    public void BuyCancel()
    {
        BuyPromt.SetActive(false);
    }

    /// <summary>
    /// Wraps past the last car: with 4 cars, index 3 goes to 4 and then back to 0.
    /// </summary>
    public void Next()
    {
        WhichCar++;
        if (WhichCar > CArs.Length - 1)
        {
            WhichCar = 0;
        }

        RefreshCars();
    }

    public void Prev()
    {
        WhichCar--;
        if (WhichCar < 0)
        {
            WhichCar = CArs.Length - 1;
        }
        RefreshCars();
    }

    /// <summary>
    /// Deactivates every car before activating the chosen one, so exactly one car shows.
    /// </summary>
    void RefreshCars()
    {
        for (int e = 0; e < CArs.Length; e++)
        {
            CArs[e].SetActive(false);
        }
        CArs[WhichCar].SetActive(true);
    }
}
