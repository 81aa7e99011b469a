/*
 * Empty MonoBehaviour component; it declares no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.Localization;

public class Settings : MonoBehaviour
{
    
}
