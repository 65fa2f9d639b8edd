/*
 * Logs its string argument and raises AnimationEvent.AnimationOver with it through Eee.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationTriggerEvent : MonoBehaviour
{
	public void AnimationStop(string obj)
	{
		Debuger.IDebug.Log("动画事件", gameObject, obj);
		Eee.Invoke(AnimationEvent.AnimationOver, obj);
	}
}
