/*
 * Abstract base for UI screens: each subclass must implement enter, exit, show and hide.
 */
using UnityEngine;

namespace HS.Base
{
    /// <summary>
    /// UI基类
    /// </summary>
    public abstract class BaseUI : MonoBehaviour
    {
        public abstract void OnEnter();

        public abstract void OnExit();

        public abstract void ShowUI();

        public abstract void HideUI();
    }
}
