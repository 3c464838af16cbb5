/*
 * Holds a sheet's texture and render camera and delays switching that camera off. Passing true to
 * SetRenderCameraEnabled turns the camera on at once. Passing false sets a countdown of 2, which
 * Update applies on its third call while Standby reports true. Enabling needs renderCamera to be
 * set, and it cancels any pending countdown.
 */
using System;
using UnityEngine;

[Serializable]
public class Sheet {
	public GameObject parent;
	public kCameraControl camera;
	public Texture2D image;
	
	private Texture texture;
	private Camera renderCamera;
	private int renderCameraSet = -1;
	private bool renderCameraEnabled;
	
	private bool standby = false;

	public virtual void SetTexture(Texture _texture) {
		texture = _texture;
	}
	
	public virtual Texture GetTexture() {
		return this.texture;
	}
	
	public virtual void SetRenderCamera(Camera _renderCamera) {
		renderCamera = _renderCamera;
	}
	
	public virtual Camera GetRenderCamera() {
		return this.renderCamera;
	}
	
	public virtual void Update() {
		if(renderCamera != null) {
			standby = false;
			if(this.renderCameraSet >= 0) {
				standby = true;
				if(this.renderCameraSet == 0)
					renderCamera.enabled = this.renderCameraEnabled;

				renderCameraSet--;
			}
		}
	}
	
	public virtual bool Standby() {
		return standby;
	}
	
	public virtual void SetRenderCameraEnabled(bool _renderCameraEnabled) {
		renderCameraEnabled = _renderCameraEnabled;
		if(this.renderCameraEnabled) {
			renderCamera.enabled = this.renderCameraEnabled;
			renderCameraSet = -1;
		} else {
			// Repeated false calls do not restart a countdown that is already running.
			if(this.renderCameraSet < 0)
				this.renderCameraSet = 2;
		}
	}
}
