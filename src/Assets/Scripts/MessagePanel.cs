/*
 * Formats slot-game messages for payline wins, total wins, free spins left or free text, and shows
 * them on a panel that slides up 93 units. The visible flag makes the slide-in run once per
 * showing, so later messages only replace the text. HidePanel slides the panel back and
 * deactivates it, and Start deactivates it at launch.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MessagePanel : MonoBehaviour
{
    public Transform panel;
    public tk2dTextMesh textMesh;
    public bool visible;
    public string message;

    public void PaylinePaid(int paylineNumber, float amount)
    {
        string stampAmount = null;
        // Under 100 shows two decimals, otherwise none: 12.5 gives "12.50" and 1234.6 gives
        // "1,235". The "n" format adds culture-dependent group separators.
        if(amount < 100)
        {
            stampAmount = amount.ToString("n2");
        }
        else
        {
            stampAmount = amount.ToString("n0");
        }
      
        message = "LINE " + paylineNumber + " PAID $" + stampAmount;
        ShowMessage();
    }

    public void TotalPaid(float amount)
    {
        string stampAmount = null;
        if(amount < 100)
        {
            stampAmount = amount.ToString("n2");
        }
        else
        {
            stampAmount = amount.ToString("n0");
        }
      
        message = "YOU'VE WON $" + stampAmount + string.Empty;
        ShowMessage();
    }

    public void FreeSpinsCounter(int amount)
    {
        message = amount + " FREE SPINS LEFT.";
        ShowMessage();
    }

    //mini-message
    public void ShowText(string text)
    {
        message = text;
        ShowMessage();
    }

    public void ShowMessage()
    {
        gameObject.SetActive(true);

        // Already shown: skipping the move keeps the panel from sliding a further 93 units up.
        if(visible)
        {

        }
        else
        {
            visible = true;
            iTween.MoveBy(panel.gameObject, new Hashtable{
                {"amount", new Vector3(0, 93, 0)},
                {"time", 0.5f}
            });
        }

        textMesh.text = message;
    }

    public IEnumerator HidePanel()
    {
        iTween.MoveBy(panel.gameObject, new Hashtable{
            {"amount", new Vector3(0, -93, 0)},
            {"time", 0.5f}
        });

        // Waits for the slide-down to finish before clearing visible and deactivating, so the
        // panel isn't hidden mid-move.
        yield return new WaitForSeconds(0.5f);

        visible = false;
        gameObject.SetActive(false);
    }

    public void Start ()
    {
        gameObject.SetActive(false);
    }
}
