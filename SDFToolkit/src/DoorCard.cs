/*
 * A world item type with no members of its own.
 */
using UnityEngine;

public class DoorCard : WorldItem
{

}
