/*
 * An empty script: it adds no behaviour, only its component type on a GameObject.
 */
using UnityEngine;

public class BattleAvatar : MonoBehaviour
{
}
