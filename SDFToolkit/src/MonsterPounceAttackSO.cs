/*
 * Adds duration, dst and an AnimationCurve to attack data, reporting Pounce as its type.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ZendaVia/Monster/Pounce Attack")]
public class MonsterPounceAttackSO : MonsterAttackSO
{
    public override AttackType attackType => AttackType.Pounce;
    public float duration;
    public float dst;

    public AnimationCurve curve;
}
