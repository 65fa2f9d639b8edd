/*
 * Holds an inspector-assigned click effect prefab reference, and its Start method is empty.
 */
using UnityEngine;
using Lean.Pool;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using Spine.Unity;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class ClickEffectManager : MonoBehaviour
{
    public GameObject click_effect;

    // Use this for initialization
    private void Start()
    {
    }

}
