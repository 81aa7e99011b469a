/*
 * Drives the player's HUD in two ways. It reacts to weapon-switch, medicine-switch and
 * weapon-pickup events while enabled, and it exposes public methods that other code calls to push
 * HP, energy and body-fluid percents, ammo counts and weapon-mark states. HP, energy and body
 * fluid are drawn by passing a percent into each RawImage's material, and HP also gets a stepped
 * sprite. Each weapon level has its own mark (a RectTransform plus a CanvasGroup): alpha shows
 * whether the player owns that level, and a 20-unit vertical lift marks the equipped one.
 * SetEnable shows or hides the whole HUD through one CanvasGroup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using MyToolkit.Drawer;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerUI : MonoBehaviour
{
    [SerializeField] private Player player;
    [SerializeField] private CanvasGroup uiCanvasGroup;
    [SerializeField] private Canvas canvas;

    [SerializeField] private TextMeshProUGUI clipBulletCountText;
    [SerializeField] private TextMeshProUGUI leftBulletCountText;
    [SerializeField] private TextMeshProUGUI medicineCountText;
    
    [SerializeField] private Sprite _75HpSprite;
    [SerializeField] private Sprite _50HpSprite;
    [SerializeField] private Sprite _25HpSprite;
    [SerializeField] private Sprite _0HpSprite;
    [SerializeField] private Sprite deadSprite;
    
    [SerializeField] private Image playerHpImage;
    
    [SerializeField] private RawImage energyImage;
    [SerializeField] private RawImage bodyFluidImage;
    [SerializeField] private RawImage hpImage;

    public UI_PickupDisplay pickupDisplay;
    public UI_MessageDisplay messageDisplay;

    [SerializeField] private RectTransform mainWeaponMark;
    [SerializeField] private CanvasGroup mainWeaponGroup;
    [SerializeField] private RectTransform secondaryWeaponMark;
    [SerializeField] private CanvasGroup secondWeaponGroup;
    [SerializeField] private RectTransform specialWeaponMark;
    [SerializeField] private CanvasGroup specialWeaponGroup;

    [SerializeField] private RectTransform playerStateInfoTrans;
    [SerializeField] private RectTransform weaponMarksTrans;
    [SerializeField] private RectTransform exeperienceMarksTrans;
    
    /// <summary>
    /// Base y of a mark that is not lifted; MoveUI always animates between this and this plus 20,
    /// whatever the mark's current position.
    /// </summary>
    private float weaponMarkOriginHeight = 200f;

    /// <summary>
    /// Subscriptions are paired with OnDisable, so a disabled HUD stops reacting and the events
    /// keep no handler pointing at it.
    /// </summary>
    private void OnEnable()
    {
        Events.onPlayerSwitchWeapon += OnPlayerSwitchWeapon;
        Events.onPlayerSwitchMedicine += OnPlayerSwitchMedicine;
        Events.onPlayerPickupWeapon += OnPlayerPickupWeapon;
    }

    private void OnDisable()
    {
        Events.onPlayerSwitchWeapon -= OnPlayerSwitchWeapon;
        Events.onPlayerSwitchMedicine -= OnPlayerSwitchMedicine;
        Events.onPlayerPickupWeapon -= OnPlayerPickupWeapon;
    }

    /// <summary>
    /// Shows the live clip and reserve of the gun switched to, not its maximums.
    /// </summary>
    private void OnPlayerSwitchWeapon(WeaponHandler handler, bool equipImmdiately)
    {
        clipBulletCountText.SetText(handler.bulletInfo.clip.ToString());
        leftBulletCountText.SetText(handler.bulletInfo.reserve.ToString());
    }

    private void OnPlayerSwitchMedicine(MedicineSO medicine, int count, bool equipImmdiately)
    {
        medicineCountText.SetText(count.ToString());
    }

    private void OnPlayerPickupWeapon(WeaponHandler handler, bool equipImmdiately)
    {
        EnableWeaponMark(handler, equipImmdiately);
    }
    
    /// <summary>
    /// Home hides the state, weapon and experience groups; Combat shows all three; any other type
    /// leaves them as they are.
    /// </summary>
    public void SetupByPlayerType(Player.PlayerType playerType)
    {
        if (playerType == Player.PlayerType.Home)
        {
            playerStateInfoTrans.gameObject.SetActive(false);
            weaponMarksTrans.gameObject.SetActive(false);
            exeperienceMarksTrans.gameObject.SetActive(false);
            return;
        }

        if (playerType == Player.PlayerType.Combat)
        {
            playerStateInfoTrans.gameObject.SetActive(true);
            weaponMarksTrans.gameObject.SetActive(true);
            exeperienceMarksTrans.gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// Each argument defaults to -1, meaning "leave that bar unchanged", so a caller can update one
    /// stat alone. For example, UpdatePlayerInfoPanel(hpPercent: 0.6f) touches only the HP sprite
    /// and the HP material.
    /// </summary>
    public void UpdatePlayerInfoPanel(float energyPercent = -1f, float bodyFluidPercent = -1f, float hpPercent = -1f)
    {
        if (hpPercent != -1f)
        {
            // Sprites are chosen by upper bound: 0.8 gives the 75 sprite, 0.6 the 50 sprite, and
            // 0.25 the 0 sprite. Only a value within float.Epsilon of zero gives the dead sprite,
            // and a negative value other than -1 leaves the sprite unchanged.
            if (hpPercent > 0.75f)
            {
                playerHpImage.sprite = _75HpSprite;
            }
            else if (hpPercent > 0.5f && hpPercent <= 0.75f)
            {
                playerHpImage.sprite = _50HpSprite;
            }
            else if (hpPercent > 0.25f && hpPercent <= 0.5f)
            {
                playerHpImage.sprite = _25HpSprite;
            }
            else if (hpPercent > 0f && hpPercent <= 0.25f)
            {
                playerHpImage.sprite = _0HpSprite;
            }
            else if (Math.Abs(hpPercent - 0f) < float.Epsilon)
            {
                playerHpImage.sprite = deadSprite;
            }
        }
        
        if (energyPercent != -1f)
        {
            // The material draws the fill from the float property named by PAKeys.shpropPercent.
            energyImage.material.SetFloat(PAKeys.shpropPercent, energyPercent);
        }

        if (bodyFluidPercent != -1f)
        {
            bodyFluidImage.material.SetFloat(PAKeys.shpropPercent, bodyFluidPercent);
        }

        if (hpPercent != -1f)
        {
            hpImage.material.SetFloat(PAKeys.shpropPercent, hpPercent);
        }
    }

    /// <summary>
    /// With no handler, only the medicine count is refreshed, read from the player's inventory.
    /// </summary>
    public void UpdateWeaponPanel(WeaponHandler weaponHandler = null)
    {
        if (weaponHandler != null)
        {
            clipBulletCountText.SetText(weaponHandler.bulletInfo.clip.ToString());
            leftBulletCountText.SetText(weaponHandler.bulletInfo.reserve.ToString());
        }
        medicineCountText.SetText(player.inventory.medicineCount.ToString());
    }
    
    // 갖고 있는 무기 종류에 따라 마크 활성화
    public void EnableWeaponMark(WeaponHandler handler, bool immdiately = false)
    {
        // Shows the mark for the handler's weapon level, either at once or with a 0.2 s DOTween
        // fade.
        CanvasGroup markCanvasGroup = null;

        switch (handler.so.weaponLevel)
        {
            case GunSO.WeaponLevel.Seconary:
                markCanvasGroup = secondWeaponGroup;
                break;
            case GunSO.WeaponLevel.Main:
                markCanvasGroup = mainWeaponGroup;
                break;
            case GunSO.WeaponLevel.Special:
                markCanvasGroup = specialWeaponGroup;
                break;
        }

        // Only an exact alpha of 1 counts as already shown; a mark still mid-fade is below 1 and
        // gets another fade.
        if (markCanvasGroup.alpha == 1) // 이미 마크 켜져 있으면 굳이?
        {
            return; 
        }

        if (immdiately)
        {
            markCanvasGroup.alpha = 1;
        }
        else
        {
            markCanvasGroup.DOFade(1, 0.2f);
        }
    }

    // 초기 인벤토리를 통해 무기 마크 켜기
    public void UpdateWeaponMarkEnable(Player.Inventory inventory, bool immdiately = false)
    {
        // All three marks are cleared first, so any level missing from the inventory ends up
        // hidden. Each non-null slot then sets its level's mark fully on with no fade, using
        // CanvasGroups fetched from the mark RectTransforms.
        print("Weapon Mark Enable");
        var specialWeaponCanvasGroup = specialWeaponMark.GetComponent<CanvasGroup>();
        specialWeaponCanvasGroup.alpha = 0;
        var secondaryWeaponCanvasGroup = secondaryWeaponMark.GetComponent<CanvasGroup>();
        secondaryWeaponCanvasGroup.alpha = 0;
        var mainWeaponCanvasGroup = mainWeaponMark.GetComponent<CanvasGroup>();
        mainWeaponCanvasGroup.alpha = 0;

        foreach (var weaponHandler in inventory.weaponSlots)
        {
            if (weaponHandler != null)
            {
                switch (weaponHandler.so.weaponLevel)
                {
                    case GunSO.WeaponLevel.Seconary:
                        secondaryWeaponCanvasGroup.alpha = 1;
                        break;
                    case GunSO.WeaponLevel.Main:
                        mainWeaponCanvasGroup.alpha = 1;
                        break;
                    case GunSO.WeaponLevel.Special:
                        specialWeaponCanvasGroup.alpha = 1;
                        break;
                }
            }
        }
        
        medicineCountText.SetText(inventory.medicineCount.ToString());
    }

    public void UpdateWeaponMark(WeaponHandler current, WeaponHandler prev = null, bool immdiately = false)
    {
        float offset = 20f;
        
        var currentRect = GetRect(current.so);
        
        // 이전에 착용한 게 없다 = 무기 종류 메뉴에서 본인으로 바뀜
        if (prev == null)
        {
            // With no previous weapon, only the current mark rises. The instant path adds 20 to
            // its current position; the animated path goes from 200 to 220.
            if (immdiately)
            {
                currentRect.anchoredPosition += Vector2.up * offset;
            }
            else
            {
                StartCoroutine(MoveUI(currentRect, true));
            }

            return;
        }

        if (current.so == null)
        {
            return;
        }

        if (prev.so == null)
        {
            return;
        }

        // Marks move only when the level changes, so switching between two guns of the same level
        // moves nothing. Otherwise the new level's mark rises and the old one drops by 20.
        if (current.so.weaponLevel != prev.so.weaponLevel)
        {
            var prevRect = GetRect(prev.so);
            
            if (immdiately)
            {
                prevRect.anchoredPosition -= Vector2.up * offset;
                currentRect.anchoredPosition += Vector2.up * offset;
            }
            else
            {
                StartCoroutine(MoveUI(currentRect, true)); // 갱신이면 위로
                StartCoroutine(MoveUI(prevRect, false)); // 전에 쓴 건 아래로
            }
        }

        // Runs for 0.4 s from a fixed start: raising goes 200 to 220, lowering goes 220 to 200,
        // and x is kept. t grows by deltaTime/0.4, about 24 frames at 60 fps, and the clamp lands
        // the last frame exactly on the end value.
        IEnumerator MoveUI(RectTransform rectTransform, bool showUp = true)
        {
            // 무기 level에 따라 갱신
            Vector2 start = showUp
                ? new Vector2(rectTransform.anchoredPosition.x, weaponMarkOriginHeight)
                : new Vector2(rectTransform.anchoredPosition.x, weaponMarkOriginHeight + offset);
            Vector2 end = showUp ? start + Vector2.up * offset : start - Vector2.up * offset;
            float t = 0;

            while (t < 1)
            {
                t += Time.deltaTime / 0.4f;
                t = Mathf.Clamp01(t);
                rectTransform.anchoredPosition = Vector2.Lerp(start, end, Easing.CubicEasingOut(t));
                yield return null;
            }
        }

        // An unmatched level falls back to the secondary mark.
        RectTransform GetRect(GunSO gunSO)
        {
            switch (gunSO.weaponLevel)
            {
                case GunSO.WeaponLevel.Seconary:
                    return secondaryWeaponMark;
                case GunSO.WeaponLevel.Main:
                    return mainWeaponMark;
                case GunSO.WeaponLevel.Special:
                    return specialWeaponMark;
            }

            return secondaryWeaponMark;
        }
    }

    /// <summary>
    /// Fades over 1.5 s, or sets alpha at once when immdiately is true.
    /// </summary>
    public void SetEnable(bool enable, bool immdiately = false)
    {
        if (!immdiately)
        {
            uiCanvasGroup.DOFade(enable ? 1 : 0, 1.5f);
        }
        else
        {
            uiCanvasGroup.alpha = enable ? 1 : 0;
        }
    }
}
