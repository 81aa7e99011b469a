/*
 * Valuable item asset tagged with its valuable type.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ZendaVia/Valuable")]
public class ValuableSO : ItemSO
{
    public ValuableType valuableType;
}
