/*
 * Trap with no behaviour beyond the inherited per-frame hit check.
 */
using UnityEngine;

public class Trap2 : Trap
{
    
}
