/*
 * Implements the game pad for one simulated PC VR hand, identified by ID, whose scene object is
 * fetched lazily from the SRPCVRDevice singleton. It keeps one raycaster per raycast mode and a
 * cursor loaded once through an input asset loader resolved from the DI container. It also tracks
 * the current hand model, which Process or ChangePadModel first picks up as the hand's child named
 * WandModel. Position and ray queries read the hand's transform, and the model setters act on
 * whichever model is current. Vibration and animation do nothing here.
 */
using Autofac;

using SRInputDeviceLib;

using System;
using System.Collections.Generic;
using UnityEngine;

[Register(typeof(ISRDeviceGamePad), "SRDevicePCVRInput")]
class SRPCVRPad : ISRDeviceGamePad
{
    #region 处理射线
    /// <summary>
    /// Holds at most one raycaster per mode. The factory receives a callback that deletes the
    /// mode's entry, after which AddRaycaster can create that mode anew.
    /// </summary>
    Dictionary<SRRaycastMode, ISRRaycaster> dicraycast = new Dictionary<SRRaycastMode, ISRRaycaster>();
    public ISRRaycaster Raycaster(SRRaycastMode raycastType = SRRaycastMode.Default)
    {
        if (dicraycast.ContainsKey(raycastType))
        {
            return dicraycast[raycastType];
        }
        return null;
    }

    /// <summary>
    /// Returns null when the mode already has a raycaster; an existing one is fetched through
    /// Raycaster.
    /// </summary>
    public ISRRaycaster AddRaycaster(SRRaycastMode raycastType)
    {
        if (!dicraycast.ContainsKey(raycastType))
        {
            ISRRaycaster item = SRRaycasterFactory.createRay(raycastType, gameobject, () =>
            {
                dicraycast.Remove(raycastType);
            });
            dicraycast.Add(raycastType, item);
            return item;
        }
        return null;
    }
    #endregion


    #region IDevicePad 属性

    //当前ctrl的ID
    public int ID { set; get; }
    GameObject _handGameobject;
    /// <summary>
    /// Resolved from SRPCVRDevice by ID on first read and then cached. Unity treats destroyed
    /// objects as null, so a destroyed hand is looked up again on the next read.
    /// </summary>
    public GameObject gameobject
    {
        get
        {
            if (_handGameobject == null)
            {
                _handGameobject = SRSingleton<SRPCVRDevice>.Instance.GetWandGameObjectByID(ID, true);
            }
            return _handGameobject;
        }
        set
        {
            _handGameobject = value;
        }
    }
    GameObject _cursor = null;

    GameObject _curModel = null;
    GameObject _prevModel = null;
    ISRInputAssetLoader inputAssetLoader;
    /// <summary>
    /// Resolved once, by the key SRVLInputManager reports at first use; a later change of that key
    /// is not picked up.
    /// </summary>
    ISRInputAssetLoader InputAssetLoader
    {
        get
        {

            if (inputAssetLoader == null)
            {
                string key = SRVLInputManager.GetcurrentAssetLoaderKey();
                inputAssetLoader = DependencyInjection.Container.ResolveKeyed<ISRInputAssetLoader>(key);
            }
            return inputAssetLoader;
        }
    }

    public bool anyKeyDown
    {
        get
        {
            return SRPCVRInput.anyKeyDown;
        }
    }
    #endregion

    #region IDevicePad方法


    /// <summary>
    /// 获得光标
    /// </summary>
    public void GetCursor(Action<GameObject> callBack)
    {
        // Loads only while no cursor is cached. A null load result leaves the cache empty and
        // passes null to the callback, and the next call tries again. A loaded cursor is parented
        // to the hand with worldPositionStays false, so it keeps its local transform.
        if (_cursor == null)
        {
            InputAssetLoader.LoadCursorResource((cursor) =>
            {
                if (cursor != null)
                {
                    _cursor = cursor;

                    _cursor.transform.SetParent(gameobject.transform, false);
                }

                callBack(_cursor);

            });
        }
        else
        {
            callBack(_cursor);
        }
    }
    /// <summary>
    /// 播放手柄动画
    /// </summary>
    public void PlayAnimation(string strAni)
    {
    }
    /// <summary>
    /// 设置手柄是否可见
    /// </summary>
    public void SetModelShow(bool bShow)
    {
        if (gameobject != null)
            gameobject.SetActive(bShow);

    }
    /// <summary>
    /// 滑动事件控制器索引
    /// </summary>
    public int GetControlIndex(Transform target)
    {
        // Only the hand control types give an index, namely the enum value (the hand's controller
        // ID); camera mode gives -1.
        var tm = SRSingleton<SRPCVRDevice>.Instance._ctrlType;
        switch (tm)
        {
            case SRPCVRCtrlType.LEFTHAND:
            case SRPCVRCtrlType.RIGHTHAND:
                return (int)tm;
            default:
                break;

        }
        return -1;
    }

    private bool _loadingFirstGamePadModel = false;
    /// <summary>
    /// 每帧执行的方法
    /// </summary>
    public void Process()
    {
        // The body runs only once, because the flag is set before the lookup and later frames skip
        // it. A model already set by ChangePadModel is kept.
        if (!_loadingFirstGamePadModel)
        {
            _loadingFirstGamePadModel = true;
            if (_curModel == null)
            {
                _curModel = gameobject.transform.Find("WandModel").gameObject;
            }
        }
    }

    /// <summary>
    /// 是时时3D设备
    /// </summary>
    public bool Is3DDevice()
    {
        return true;
    }

    /// <summary>
    /// 指令设备震动
    /// </summary>
    public bool Shock(float time, int strength)
    {
        return false;
    }

    public GameObject GetGameObject(string path)
    {
        if (_handGameobject != null)
        {
            // Reads the field, not the gameobject property, so this returns null until something
            // has resolved the hand. A path that matches no child also gives null.
            return _handGameobject.transform.Find(path)?.gameObject;
        }
        return null;
    }


    #endregion




    #region GamepadTypewriteComponent

    public Vector3? GetGamePadPosition()
    {
        if (gameobject != null)
            return gameobject.transform.position;
        return null;
    }
    public Ray? GetGamePadRay()
    {
        if (gameobject != null)
        {
            // Draws a blue 100-unit line along the ray for debugging in the Scene view. The
            // returned ray starts at the hand and points along its forward axis.
            Debug.DrawRay(gameobject.transform.position, gameobject.transform.forward * 100, Color.blue);
            return new Ray(gameobject.transform.position, gameobject.transform.forward);
        }

        return null;
    }
    #endregion


    #region 更换手柄模型
    /// <summary>
    /// 更换手柄模型
    /// </summary>
    /// <param name="abObject"></param>
    public void ChangePadModel(GameObject abObject, Action<GameObject> callback)
    {


        // Passing the current model returns at once, and passing null only logs a warning below.
        // In both cases the callback is never invoked.
        if (abObject == _curModel)
        {
            return;
        }
        if (abObject != null)
        {
            if (_curModel == null)
            {
                // On the first swap, the hand's WandModel child is taken as the model being
                // replaced.
                _curModel = gameobject.transform.Find("WandModel").gameObject;
            }
            _prevModel = _curModel;
            if (_prevModel != null)
            {
                // The old model is only hidden, not destroyed; the callback receives it, so the
                // caller decides what happens to it.
                _prevModel.SetActive(false);
            }
            _curModel = abObject;
            // Parented with worldPositionStays false and then zeroed, so the new model sits
            // exactly at the hand's origin and orientation.
            _curModel.transform.SetParent(gameobject.transform, false);
            _curModel.transform.localPosition = Vector3.zero;
            _curModel.transform.localRotation = Quaternion.identity;
            if (_curModel.activeSelf == false)
            {
                _curModel.SetActive(true);
            }

            callback(_prevModel);


        }
        else
        {
            Debug.LogWarning("AB GameObject Can be Empty");
        }

    }



    #endregion



    public void SetModelLocalRotation(Vector3 rotation)
    {
        // These model setters act on the current model and do nothing until one is known.
        if (_curModel != null)
        {
            _curModel.transform.localEulerAngles = rotation;
        }
    }

    public void SetModelLocalScate(Vector3 scale)
    {
        if (_curModel != null)
        {
            _curModel.transform.localScale = scale;
        }
    }

    public void SetModelLocalPositon(Vector3 pos)
    {
        if (_curModel != null)
        {
            _curModel.transform.localPosition = pos;
        }
    }

    public void Destroy()
    {
    }

    public void CheckRaycastExist()
    {
        // Ensures the Default and NearCurve raycasters exist. Init runs on both on every call,
        // while Keyboard is added to NearCurve's methods only once.
        AddGamePadRaycast(this, SRRaycastMode.Default);
        var rayMode = AddGamePadRaycast(this, SRRaycastMode.NearCurve);
        if (rayMode != null)
        {
            if (!rayMode.raycastMethodContainer.Contains(SRRaycastMethodMode.Keyboard))
                rayMode.raycastMethodContainer.Add(SRRaycastMethodMode.Keyboard);
        }

    }
    ISRRaycaster AddGamePadRaycast(ISRDeviceGamePad pad, SRRaycastMode rayMode)
    {
        // Goes through the interface. AddRaycaster's null return for an existing mode cannot occur
        // here, because the Raycaster lookup has already handled that case.
        ISRRaycaster initRayComponent = pad.Raycaster(rayMode);
        if (initRayComponent == null)
        {
            initRayComponent = pad.AddRaycaster(rayMode);
        }

        initRayComponent.Init();
        return initRayComponent;
    }
}
