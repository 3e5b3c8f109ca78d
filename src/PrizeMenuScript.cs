using _Scripts;
using UnityEngine.UI;

public class PrizeMenuScript : UnityEngine.MonoBehaviour {
    [UnityEngine.SerializeField]
    private UnlockPrize unlockPrizeScript;
    public Image canvasButtonImage;
    [UnityEngine.SerializeField]
    private Text itemNameText;
    [UnityEngine.HideInInspector]
    public string item;
    [UnityEngine.HideInInspector]
    public string category;
    [UnityEngine.SerializeField]
    private PrizeGemSequence prizeGemSequence;
    [UnityEngine.SerializeField]
    private BackButton backButton;
    public ButtonMode buttonMode;

    /// <summary>
    /// With enough matter the button opens the machine; otherwise buttonMode keeps its inspector
    /// value and the text tells the player to tap back.
    /// </summary>
    private void Start() {
        if (Matter.instance.amount >= Prizes.prizeCost) {
            this.buttonMode = ButtonMode.open;
            this.unlockPrizeScript.NewPrize();
        } else {
            this.itemNameText.text = "Error. Tap to return.";
        }
    }

    /// <summary>
    /// Points the shared fade canvas at this menu's camera. Find throws if PrizeMenuCamera is
    /// absent, before the null check is reached.
    /// </summary>
    private void OnEnable() {
        var gameFade = UnityEngine.GameObject.Find("GameFade");
        var prizeMenuCamera = UnityEngine.GameObject.Find("PrizeMenuCamera").GetComponent<UnityEngine.Camera>();
        if ((UnityEngine.Object)gameFade != (UnityEngine.Object)null && (UnityEngine.Object)prizeMenuCamera != (UnityEngine.Object)null) {
            gameFade.GetComponent<UnityEngine.Canvas>().worldCamera = prizeMenuCamera;
        }
    }

    private void makeInteractable() {
        ((Graphic)this.canvasButtonImage).raycastTarget = true;
    }

    /// <summary>
    /// open starts the reveal and blocks taps until ShowItem turns them back on; finish and error
    /// both leave the menu.
    /// </summary>
    public void Press() {
        switch (this.buttonMode) {
            case ButtonMode.open:
                ((Graphic)this.canvasButtonImage).raycastTarget = false;
                this.buttonMode = ButtonMode.finish;
                this.prizeGemSequence.StartSequence();
                break;
            case ButtonMode.finish:
                this.backButton.Press();
                break;
            case ButtonMode.error:
                this.backButton.Press();
                break;
        }
    }

    public enum ButtonMode {
        error,
        open,
        finish,
    }
}
