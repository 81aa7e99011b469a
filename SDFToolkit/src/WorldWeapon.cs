/*
 * A weapon lying in the level that the player can pick up, either placed in the scene or dropped
 * at runtime. A placed weapon builds its handler from its gun asset on enable, while a dropped one
 * receives a handler through OnDrop and is blocked for 0.5 s. Interactive gives the handler to the
 * player and marks the weapon Used. Save writes dropped weapons to the map's drops table by GUID
 * and records taken placed weapons in worldItems. Load hides a placed weapon recorded as taken
 * when it has no drop entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using DG.Tweening;

/// <summary>
/// <para>可拾取武器</para>
/// </summary>
[SelectionBase]
[RequireComponent(typeof(GUID))]
public class WorldWeapon : WorldTrigger, IMapDataSaver
{
    // 1. 识别拾取行为的边界
    [SerializeField] private SpriteRenderer spriteRnder;
    [SerializeField] private BoxCollider2D boxCollider;
    [SerializeField] private GUID guid;
    
    // 2. 武器逻辑
    [SerializeField] private GunSO gun;
    private WeaponHandler weaponHandler;
    private bool isDropped = false;

    public void SetEnable(bool enable) 
    {
        boxCollider.enabled = enable;
        spriteRnder.enabled = enable;
    }

    protected override void OnEnable() 
    {
        base.OnEnable();
        Saves.AddSaver(this);
        
        // A handler is built only when none exists yet and a gun asset is set.
        if (weaponHandler == null && gun != null) 
        {
            weaponHandler = gun.NewWeaponHandler();
        }
    }

    protected override void OnDisable() 
    {
        base.OnDisable();
        Saves.RemoveSaver(this);
    }

#region 掉落物逻辑

    public void OnDrop(WeaponHandler handler, string id = null, bool init = true) 
    {
        // A given id replaces this weapon's GUID; null keeps the current one.
        if (id != null) 
        {
            guid.SetGuid(id);
        }

        weaponHandler = handler;
        gun = handler.so;

        // Disable blocks Interactive and the enter-time icon until the 0.5 s delayed call clears
        // it. The icon then shows if the player is already inside.
        flag.TurnOn(Flag.Disable);
        isDropped = true;

        // 设置图片
        spriteRnder.sprite = gun.icon;

        DOVirtual.DelayedCall(0.5f, () => 
        {
            flag.TurnOff(Flag.Disable);
            if (flag.Has(Flag.PlayerStay)) 
            {
                interactiveIcon.Show();
            }
        });
    }
#endregion 
 
    public override void Interactive(Player player) 
    {
        // 1. 检查有效性
        if (flag.Has(Flag.Used) || flag.Has(Flag.Disable)) return;
        // This is checked before Used is set, so a refused pickup leaves the weapon available.
        if (!player.CanPickup()) return;

        // 2. 开始拾取行为
        flag.TurnOn(Flag.Used);

        // 3. 逻辑调用
        player.Pickup(weaponHandler);

        // 4. 資料存儲
        if (isDropped) 
        {
            // A dropped weapon only has its renderer and collider switched off. A placed one
            // deactivates the sprite's GameObject, disables the collider and hides the icon.
            SetEnable(false);
        } 
        else 
        {
            spriteRnder.gameObject.SetActive(false);
            boxCollider.enabled = false;
            interactiveIcon.Hide();
        }
    }

    public void Save(Saves save, ref MapData mapData) 
    {
        // A used drop has its entry removed from drops. An unused drop is rewritten on every save
        // with its current handler state and position, overwriting any earlier entry.
        if (isDropped) 
        {
            if (flag.Has(Flag.Used)) 
            {
                mapData.drops.Remove(guid.id);
                print("remove me");
            }
            else 
            {
                DropWeaponData data = new () 
                { 
                    weaponData = new WeaponData(weaponHandler), 
                    position = transform.position
                };
                mapData.drops[guid.id] = data;
            }
        } 
        else
        {
            // A placed weapon only records that it was taken; nothing is written while it is still
            // in place.
            if (flag.Has(Flag.Used)) 
            {
                mapData.worldItems[guid.id] = true;
            }
        }
    }

    // 掉落物武器
    public void Load(Saves save, in MapData mapData, in PlayerData playerData)
    {
        // 关卡武器
        if (mapData.worldItems.ContainsKey(guid.id) && !mapData.drops.ContainsKey(guid.id)) 
        {
            // world 记录了这个物品被拾取了
            // drops 并不记录任何信息
            gameObject.SetActive(false);
            // 这是关卡中的武器
            // 如果有掉落物列表中包含相同地GUID的武器，说明这把武器被丢弃过
            // 丢弃后又重新拾取了
            // 则读取丢弃列表中的数据，而不是读取关卡数据
        }
    }

    /// <summary>
    /// Deletes this weapon's entry from the drops table and does nothing when there is none.
    /// </summary>
    public void RemoveDrops(Saves save, ref MapData mapData) 
    {
        if (mapData.drops.ContainsKey(guid.id)) 
        {
            mapData.drops.Remove(guid.id);
        }
    }
}
