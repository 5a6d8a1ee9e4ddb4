/*
 * Drives the town HUD from player and car code: the sit button's visibility and sprite, the enter
 * and exit buttons for a traffic car, and a popup that sells a car. Clicks go through
 * ManagerOperations.instance to the player or to its currentPlayerTrafficCar. The buy popup keeps
 * the car it was opened for until a purchase spends the saved coins.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CarDerby2017.UI
{
    // The town HUD: sit button, traffic car buttons and the car buy popup.
    public class HUD : MonoBehaviour
    {
        public GameObject sitButton;
        public Image sitButtonImage;
        public Sprite enterSprite, exitSprite, stopSprite;
        public GameObject enterTrafficCarButton, exitTrafficCarButton, buyPopup;
        public Text buyPriceText, buyMessageText;

        /// <summary>
        /// Set by ShowVehicleBuyPopup and read by OnClickBuy, so a buy click needs the popup to
        /// have been opened for a car first.
        /// </summary>
        CarForSale carForSale;

        public void ToggleButtonForSit(PersonMode mode)
        {
            // Only Busy hides the button; every other mode shows it.
            sitButton.SetActive(mode != PersonMode.Busy);
        }

        public void EnterButtonSprite()
        {
            sitButtonImage.sprite = enterSprite;
        }

        public void ExitButtonSprite()
        {
            sitButtonImage.sprite = exitSprite;
        }

        public void stopButtonSprite()
        {
            sitButtonImage.sprite = stopSprite;
        }

        public void OnClickSit()
        {
            ManagerOperations.instance.player.SitButtonPressed();
        }

        public void EnableEnterTrafficCarButton(bool show)
        {
            enterTrafficCarButton.SetActive(show);
        }

        public void EnableExitTrafficCarButton(bool show)
        {
            exitTrafficCarButton.SetActive(show);
        }

        public void OnClickEnterTrafficCar()
        {
            EnterTrafficCar car = ManagerOperations.instance.currentPlayerTrafficCar;
            // Unity's object test: a null or destroyed car makes the click do nothing.
            if (car)
            {
                car.GetInCarHandling();
            }
        }

        public void OnClickExitTrafficCar()
        {
            // Kept in a local: GetOutCarHandling clears currentPlayerTrafficCar.
            EnterTrafficCar car = ManagerOperations.instance.currentPlayerTrafficCar;
            if (car)
            {
                car.StepOutCar();
                car.GetOutCarHandling();
            }
        }

        public void EnableTrafficCarControls(bool carInput)
        {
            ManagerOperations.instance.SwitchInputMethod(carInput);
        }

        public void ShowVehicleBuyPopup(CarForSale car)
        {
            carForSale = car;
            buyPopup.SetActive(true);
            // The integer price follows a dollar sign, so 2500 shows as "$2500"; clearing the
            // message removes any earlier "Not enough coins".
            buyPriceText.text = "$" + car.carStats.price;
            buyMessageText.text = "";
        }

        public void OnClickBuy()
        {
            int price = carForSale.carStats.price;
            // A balance equal to the price is enough: 500 coins buy a 500 car and leave 0. Coins
            // are taken before VehiclePurchaseSuccessful runs and saved after it; on failure the
            // popup stays open with the message.
            if (UserPrefs.totalCoins >= price)
            {
                UserPrefs.totalCoins -= price;
                carForSale.VehiclePurchaseSuccessful();
                UserPrefs.Save();
                buyPopup.SetActive(false);
            }
            else
            {
                buyMessageText.text = "Not enough coins";
            }
        }

        public void OnClickCloseBuyPopup()
        {
            buyPopup.SetActive(false);
        }
    }
}
