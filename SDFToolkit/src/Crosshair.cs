/*
 * Replaces the system cursor with a UI crosshair that follows the mouse on a canvas, and reports
 * the matching world aim point. A vertical recoil offset kicks up on each shot and falls back over
 * time. Update advances the recoil and then redraws, and GetAimPos adds the same offset, so the
 * aim point matches what is drawn. The crosshair shows or hides when the game state gains or loses
 * the VisibleCrosshair capability, and its sprite follows the player's Aim flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class Crosshair : MonoBehaviour
{
    public enum State
    {
        Default,
        Aiming,
    }

    [SerializeField]
    private Player player;
    [SerializeField]
    private Canvas canvas;
    [SerializeField]
    private RectTransform crosshairRectTransform;
    [SerializeField]
    private Sprite normalCrosshair;
    [SerializeField]
    private Sprite aimingCrosshair;
    [SerializeField]
    private Image defaultImage;
    [SerializeField]
    private Image crosshairImage;

    private RectTransform rectTransform;
    private Vector2 velocity;
    private Vector2 recoilBuffer;

    private void Awake()
    {
        Cursor.visible = false;

        rectTransform = transform as RectTransform;
    }

    private void OnEnable()
    {
        UpdateSprite();

        Events.onGameStateChanged += GameStateChanged;
    }

    private void OnDisable()
    {
        Events.onGameStateChanged -= GameStateChanged;
    }

    private void GameStateChanged()
    {
        print("From : " + GameState.previous.ToString() + " to : " + GameState.current.ToString());
        // Acts only on transitions between the previous and current state, so staying visible or
        // staying hidden does nothing.
        if (GameState.previous.Has(GameState.Capabilities.VisibleCrosshair) == false && GameState.Has(GameState.Capabilities.VisibleCrosshair))
        {
            Show();
        }
        if (GameState.previous.Has(GameState.Capabilities.VisibleCrosshair) && GameState.Has(GameState.Capabilities.VisibleCrosshair) == false)
        {
            Hide();
        }
    }

    private void Update()
    {
        UpdateRecoil();
        Draw();
    }

    public Vector3 GetAimPos()
    {
        Vector2 pos;
        // Unity expects a null camera for Screen Space Overlay canvases and the canvas camera
        // otherwise.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform,
         Input.mousePosition, canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera, out pos);

        if (canvas.renderMode == RenderMode.ScreenSpaceOverlay)
        {
            Vector3 worldPos = canvas.transform.TransformPoint((Vector3)(pos + recoilBuffer));
            return Helper.ScreenToWorldPos(worldPos);
        }
        else
        {
            pos += recoilBuffer;
            return canvas.transform.TransformPoint(pos);
        }
    }

    private void Draw()
    {
        Vector2 pos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform,
         Input.mousePosition, canvas.worldCamera, out pos);

        if (canvas.renderMode == RenderMode.ScreenSpaceOverlay)
        {
            // In overlay mode, mouse pixels are divided by the canvas scale factor to get canvas
            // units: at scale factor 2, pixel 1920 becomes 960.
            rectTransform.anchoredPosition = Input.mousePosition / canvas.scaleFactor;
            crosshairRectTransform.transform.localPosition = (Vector3)recoilBuffer;
        }
        else
        {
            transform.position = canvas.transform.TransformPoint(pos); // place in world pos
            crosshairImage.transform.localPosition = (Vector3)recoilBuffer;
        }
    }

    public void ClearAll()
    {
        recoilBuffer = Vector2.zero;
    }

    public void UpdateSprite()
    {
        if (player.actionFlag.Has(ActionFlag.Aim))
        {
            defaultImage.sprite = aimingCrosshair;
            // The aiming image shows only while the crosshair itself is shown.
            crosshairImage.enabled = defaultImage.enabled;
        }
        else
        {
            defaultImage.sprite = normalCrosshair;
            crosshairImage.enabled = false;
        }
    }

    public void ApplyRecoil()
    {
        if (player == null || player.currentWeapon == null) return;

        GunSO gunSO = player.currentWeapon.so;

        // A new kick is ignored once the offset already exceeds maxRecoilAmount. The asset values
        // are multiplied by 100 to get canvas units.
        if (recoilBuffer.y > gunSO.maxRecoilAmount * 100f) return;

        float recoilAmount = gunSO.recoilAmount * 100;

        velocity = Vector2.up * recoilAmount;
    }

    private void UpdateRecoil()
    {
        if (player == null || player.currentWeapon == null) return;
        GunSO gunSO = player.currentWeapon.so;

        float recoilSpeed = gunSO.recoilRecoverySpeed * 1000;
        float resetRecoilAmount = Random.Range(gunSO.maxRecoilAmount - gunSO.maxRandomOffsetRange, gunSO.maxRecoilAmount) * 100;

        // Recovery acts like gravity on the offset. Example: with recoilAmount 0.5 and
        // recoilRecoverySpeed 0.1, the kick starts at 50 units per second, slows by 100 per second
        // squared and peaks near 12.5 unless capped.
        velocity.y += -recoilSpeed * Time.deltaTime;

        Vector2 recoilAmount = velocity * Time.deltaTime;
        recoilBuffer += recoilAmount;
        // The offset stays between 0 and a cap drawn fresh each frame between maxRecoilAmount
        // minus maxRandomOffsetRange and maxRecoilAmount, times 100. Reaching 0 stops the motion.
        recoilBuffer.y = Mathf.Clamp(recoilBuffer.y, 0, resetRecoilAmount);

        if (recoilBuffer.y == 0f)
            velocity.y = 0f;

    }

    public void Hide()
    {
        defaultImage.enabled = false;
        crosshairImage.enabled = false;
        Cursor.visible = true;
        Debug.Log("hide crosshair");
        UpdateSprite();
    }

    public void Show()
    {
        Cursor.visible = false;
        defaultImage.enabled = true;
        crosshairImage.enabled = true;
        Debug.Log("show crosshair");
        UpdateSprite();
    }

}
