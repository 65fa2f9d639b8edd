/*
 * An empty MonoBehaviour with no members of its own.
 */
using DG.Tweening;
using UnityEngine;

public class DeskManager : MonoBehaviour
{
}
