/*
 * Controls the prize menu's single full-screen button. Start arms it and resets the prize box when
 * the player has enough matter. Press either starts the gem sequence or goes back, depending on
 * buttonMode. UnlockPrize writes item, category and buttonMode back into this script.
 */
using _Scripts;
using UnityEngine;
using UnityEngine.UI;

public class PrizeMenuScript : MonoBehaviour {
    [SerializeField]
    private UnlockPrize unlockPrizeScript;
    public Image canvasButtonImage;
    [SerializeField]
    private Text itemNameText;
    [HideInInspector]
    public string item;
    [HideInInspector]
    public string category;
    [SerializeField]
    private PrizeGemSequence prizeGemSequence;
    [SerializeField]
    private BackButton backButton;
    /// <summary>
    /// Defaults to error, the first enum value, so with too little matter a press just goes back.
    /// </summary>
    public ButtonMode buttonMode;

    private void Start() {
        if (Matter.instance.amount >= Prizes.prizeCost) {
            buttonMode = ButtonMode.open;
            unlockPrizeScript.NewPrize();
        } else {
            itemNameText.text = "Error. Tap to return.";
        }
    }

    private void OnEnable() {
        var gameFade = GameObject.Find("GameFade");
        var prizeMenuCamera = GameObject.Find("PrizeMenuCamera").GetComponent<Camera>();
        if (gameFade != null && prizeMenuCamera != null) {
            gameFade.GetComponent<Canvas>().worldCamera = prizeMenuCamera;
        }
    }

    private void makeInteractable() {
        canvasButtonImage.raycastTarget = true;
    }

    public void Press() {
        switch (buttonMode) {
            case ButtonMode.open:
                // Taps are blocked during the animation; UnlockPrize.ShowItem turns them back on.
                canvasButtonImage.raycastTarget = false;
                buttonMode = ButtonMode.finish;
                prizeGemSequence.StartSequence();
                break;
            case ButtonMode.finish:
                backButton.Press();
                break;
            case ButtonMode.error:
                backButton.Press();
                break;
        }
    }

    public enum ButtonMode {
        error,
        open,
        finish,
    }
}
