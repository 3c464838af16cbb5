/*
 * On an external init request, passes the editor's dbinit text and a fixed relative service path
 * to k.service.
 */
using System;
using UnityEngine;

[Serializable]
public class InternalService : MonoBehaviour
{
    public string PATH_SERVICE;

    public InternalService() => this.PATH_SERVICE = "../../../service_ng";

    public virtual void OnRequestForExternalInit()
    {
        k.service.ExternalInitialize(k.dbinitData.editor.passedDbinit.text);
        k.service.SetServicePath(this.PATH_SERVICE);
    }
}
