/*
 * Base for monsters: body parts pass hits in through TakeDamageFromPart, which flashes a hit
 * effect, lowers hp and then either kills the monster or may stagger it. Health starts from the
 * MonsterSO's maxHp. Boss monsters report their hp fraction through an event on each hit. Death
 * disables every body part, replaces all flags with Dead, and picks an explode, body or head death
 * animation.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using System;

public abstract partial class MonsterBase : Entity
{
    [SerializeField] protected MonsterBodyPart[] parts;

    protected GUID guid;




    protected SkeletonMecanim sm;

    [SerializeField] protected MeshRenderer visualRnder;

    public MonsterSO so;

    #region Flags
    public Flags flags;
    #endregion

    #region Body
    protected MaterialPropertyBlock mpb;
    /// <summary>
    /// Created on first use and reused so each hit updates the same property block.
    /// </summary>
    protected MaterialPropertyBlock Mpb
    {
        get
        {
            return mpb ?? (mpb = new MaterialPropertyBlock { });
        }
    }
    /// <summary>
    /// Starting point of the hit flash tween; the flash duration shrinks as this nears 1.
    /// </summary>
    protected float hitVfxPercent;
    protected Tween hitVfxTween;

    /// <summary>
    /// Without an so, hp keeps its default of 0. Each part gets this monster through Setup.
    /// </summary>
    protected virtual void Awake()
    {

        if (so != null)
        {
            hp = so.maxHp;
        }

        foreach (var part in parts)
        {
            part.Setup(this);
        }
    }

    protected float hp;
    #endregion
    #region  Dmg & Dead & HitVfx


    public virtual void TakeDamageFromPart(MonsterBodyPart.PartType partType, DamageType damageType, float damage, float slowDownPercent,bool explodeFlag)
    {

        // A dead monster ignores further hits.
        if (flags.Has(Flags.Dead))
        {
            return;
        }

        // A default DamageType counts the same as player combat for marking the player as found.
        if (damageType == DamageType.PlayerCombat || damageType == default(DamageType))
        {
            if (!flags.Has(Flags.FoundPlayer))
            {
                flags.TurnOn(Flags.FoundPlayer);
            }
        }

        DoHitVfx(partType);

        UpdateHp(damage);

        // The exact zero test works because UpdateHp clamps hp at 0.
        if (hp == 0)
        {
            SetDead(partType,damageType, explodeFlag);
        }
        else
        {
            SetInjured(slowDownPercent);
        }

    }

    protected virtual void SetInjured(float slowDownPercent)
    {
        if (flags.Has(Flags.Dead))
        {
            return;
        }
        
        // A monster whose setting includes CanNotBeSlowDown is never staggered.
        if ((so.setting & MonsterSetting.CanNotBeSlowDown) > 0)
        {
            return;
        }

        // A stagger cannot start while one is already running or while attacking; otherwise
        // Helper.Probability with slowDownPercent decides.
        if (!flags.Has(Flags.Injured) && !flags.Has(Flags.IsAttacking))
        {

            if (Helper.Probability(slowDownPercent))
            {
                animator.SetTrigger(MAKeys.Injured);
                audioLibrary.Play(MAKeys.Audio_HitCover);
                flags.TurnOn(Flags.Injured);
            }

        }
    }

    protected void DoHitVfx(MonsterBodyPart.PartType partType)
    {

        if (partType == MonsterBodyPart.PartType.Body)
        {
            animator.SetTrigger(MAKeys.BodyAttack);
        }
        else if (partType == MonsterBodyPart.PartType.Head)
        {
            animator.SetTrigger(MAKeys.HeadAttack);
        }

        // Killing the running tween lets a new hit restart the flash.
        if (hitVfxTween != null)
        {
            hitVfxTween.Kill();
        }


        float time = 0.25f;

        // The value runs from hitVfxPercent to 1 over 0.25 × (1 − hitVfxPercent) seconds: at 0
        // this takes 0.25 s, at 0.4 it takes 0.15 s. Sin(p·π) turns it into a bump, so from 0 the
        // factor peaks at 1 when p is 0.5 and falls back to 0.
        hitVfxTween = DOVirtual.Float(hitVfxPercent, 1, time * (1 - hitVfxPercent), (p) =>
        {
              float per = Mathf.Sin(p * Mathf.PI);
                Mpb.SetFloat(MAKeys.HitFactor, per);
                visualRnder.SetPropertyBlock(Mpb);

       
          

        });

    }

    protected virtual void UpdateHp(float damage)
    {
        // Clamped at zero, e.g. hp 30 taking 50 damage becomes 0, not −20.
        hp = Mathf.Max(hp - damage, 0);

        if ((so.setting & MonsterSetting.IsBoss) > 0)
        {
            Events.onBossTakeDamage?.Invoke(GetHpPercent());
        }

      

    }

    /// <summary>
    /// Parts are disabled first so no more hits arrive. Clear drops every other flag, such as
    /// Injured or IsAttacking, before Dead is set.
    /// </summary>
    public virtual void SetDead(MonsterBodyPart.PartType partType, DamageType damageType, bool explodeFlag)
    {
        EnableBodyParts(false);

        //清空状态
        flags.Clear();
        flags.TurnOn(Flags.Dead);

        // Explosion needs both the caller's flag and so.CanExplode; otherwise the normal death
        // effects run.
        if (explodeFlag && so.CanExplode())
        {
            animator.SetTrigger(MAKeys.Explode);
            audioLibrary.Play(MAKeys.Audio_Explode);
        }
        else
        {
            DoDeadFx(partType);
        }
    }

    protected virtual void DoDeadFx(MonsterBodyPart.PartType partType)
    {

        // MutiDeadWay forces the body death even for a head hit.
        if (partType == MonsterBodyPart.PartType.Body || (so.setting & MonsterSetting.MutiDeadWay) > 0)
        {
            animator.SetTrigger(MAKeys.BodyDead);
            audioLibrary.Play(MAKeys.Audio_BodyDead);
        }
        else
        {
            animator.SetTrigger(MAKeys.HeadDead);
            audioLibrary.Play(MAKeys.Audio_HeadDead);
        }
    }


    protected void EnableBodyParts(bool enable)
    {
        foreach (var part in parts)
        {
            part.SetEnable(enable);
        }
    }

    #endregion
    #region get Property
    /// <summary>
    /// Fraction of the so's maxHp remaining, e.g. hp 25 of 100 gives 0.25.
    /// </summary>
    protected float GetHpPercent()
    {
        return hp / so.maxHp;
    }
    public float HP => hp;
    #endregion


}
