public partial class LegendaryBuildingsSpotManager {
    // Methods

    public virtual void Awake() {
        // The arc buffer is sized only here, so changing segmentCount later has no effect until
        // Awake runs again. Update and UpdateDistance use the array's own length, not
        // segmentCount.
        arcPoints = new UnityEngine.Vector3[segmentCount];
        // Spots are discovered only when the inspector array is empty. Every descendant of
        // spotParent whose name equals spotName becomes a spot, including inactive ones because of
        // the true flag.
        if (spotParent != null && spots.Length == 0) {
            UnityEngine.Component[] childTransforms = spotParent.GetComponentsInChildren(typeof(UnityEngine.Transform), true);
            // AddArrays returns a new, longer array on each match. The spot indices therefore
            // follow the order in which GetComponentsInChildren returns the transforms.
            for (int i = 0; i < childTransforms.Length; i++) if (((UnityEngine.Transform) childTransforms[i]).name == spotName) spots = (LegendaryBuildingsSpotData[]) Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(LegendaryBuildingsSpotData), spots, new LegendaryBuildingsSpotData[] { new LegendaryBuildingsSpotData((UnityEngine.Transform) childTransforms[i], spotParent, bookObjectAnimation, this) });
        }

        if (inputCamera != null && modifiedInputCamera != null) inputCamera.SetInputCameras(inputCamera.GetComponent<UnityEngine.Camera>(), modifiedInputCamera);
        // spotOrder is built only in play mode and only when it was not filled in the inspector.
        // It becomes a list of spot indices sorted by ascending desiredX, and stepping in Update
        // walks through it.
        if (UnityEngine.Application.isPlaying && spotOrder.Length == 0 && spots.Length > 0) {
            int a;
            int b;
            spotOrder = new int[spots.Length];
            // -1 marks a free slot. AddIndexToArray fills the first such slot, and
            // IndexFoundInArray treats the spot indices already written as placed.
            for (a = 0; a < spotOrder.Length; a++) spotOrder[a] = -1;
            // desiredX is folded into -180..180 so that equivalent angles sort together. For
            // example, 350 becomes -10 and so sorts before a spot at 20.
            for (a = 0; a < spots.Length; a++) {
                while (spots[a].cameraOrbitControlStateData.desiredX > 180) spots[a].cameraOrbitControlStateData.desiredX = spots[a].cameraOrbitControlStateData.desiredX - 360;
                while (spots[a].cameraOrbitControlStateData.desiredX < -180) spots[a].cameraOrbitControlStateData.desiredX = spots[a].cameraOrbitControlStateData.desiredX + 360;
            }

            // Selection sort: each pass appends the unplaced spot with the smallest desiredX. With
            // desiredX values -10, 20 and 5 for spots 0, 1 and 2, spotOrder becomes {0, 2, 1}.
            for (a = 0; a < spots.Length; a++) {
                float lowestX = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(float.PositiveInfinity);
                int nextSpotIndex = -1;
                // The negated comparison acts as a strict less-than, so with equal desiredX values
                // the lower spot index is placed first.
                for (b = 0; b < spots.Length; b++) if (!(lowestX <= spots[b].cameraOrbitControlStateData.desiredX) && !IndexFoundInArray(b, spotOrder)) {
                    lowestX = spots[b].cameraOrbitControlStateData.desiredX;
                    nextSpotIndex = b;
                }

                // AddIndexToArray fills the first -1 slot. If nextSpotIndex stays -1 (no candidate found,
                // e.g. desiredX is NaN), a -1 is written and the slot looks empty to the next
                // pass.
                spotOrder = AddIndexToArray(nextSpotIndex, spotOrder);
            }
        }

        // Maps a spot's bookObject name to a WindowData content index, which GetWindowDataIndex
        // reads. A fresh dictionary is built on every Awake, so the Add calls never meet a
        // duplicate left over from an earlier run.
        windowDataIndexTable = new System.Collections.Generic.Dictionary<string, int>();
        windowDataIndexTable.Add("burj_al_arab", 15);
        windowDataIndexTable.Add("feher_haz", 1);
        windowDataIndexTable.Add("tower_of_london", 26);
        windowDataIndexTable.Add("goldengate", 3);
        windowDataIndexTable.Add("bayterek", 17);
        windowDataIndexTable.Add("chichen_itza", 4);
        windowDataIndexTable.Add("pisa", 24);
        windowDataIndexTable.Add("szabadsag_szobor", 2);
        windowDataIndexTable.Add("kaaba", 12);
        windowDataIndexTable.Add("knosszoszi_palota", 22);
        windowDataIndexTable.Add("salamon_temploma", 9);
        windowDataIndexTable.Add("vaszilij_blazsennij_szekesegyhaz", 30);
        windowDataIndexTable.Add("kinai_nagy_fal", 11);
        windowDataIndexTable.Add("eiffel_torony", 29);
        windowDataIndexTable.Add("sydney_operahaz", 18);
        windowDataIndexTable.Add("namdemun", 13);
        windowDataIndexTable.Add("taj_mahal", 16);
        windowDataIndexTable.Add("piramisok", 0);
        windowDataIndexTable.Add("stonehenge", 19);
        windowDataIndexTable.Add("sztupa", 10);
        windowDataIndexTable.Add("tenochtitlan", 5);
        windowDataIndexTable.Add("brandenburgi_kapu", 28);
        windowDataIndexTable.Add("colosseum", 21);
        windowDataIndexTable.Add("hagia_sophia", 25);
        windowDataIndexTable.Add("nagy_karoly_palotaja", 27);
        windowDataIndexTable.Add("macchu_picchu", 6);
        windowDataIndexTable.Add("mukene", 23);
        windowDataIndexTable.Add("babilon", 8);
        windowDataIndexTable.Add("himedji", 14);
        windowDataIndexTable.Add("acropolis", 20);
        windowDataIndexTable.Add("moai", 7);
    }

    /// <summary>
    /// Writes the value in place, returns the same array instance and stops at the first free slot.
    /// When no -1 is left, the array comes back unchanged.
    /// </summary>
    public virtual int[] AddIndexToArray(int index, int[] array) {
        for (int i = 0; i < array.Length; i++) if (array[i] == -1) {
            array[i] = index;
            break;
        }

        return array;
    }

    /// <summary>
    /// A linear search. Passed -1, it returns true for as long as any free slot remains.
    /// </summary>
    public virtual bool IndexFoundInArray(int index, int[] array) {
        for (int i = 0; i < array.Length; i++) if (index == array[i]) return true;
        return false;
    }

    /// <summary>
    /// Converts a spot index into its position in spotOrder, returning -1 when the value is absent.
    /// </summary>
    public virtual int FindIndexInArray(int index, int[] array) {
        for (int i = 0; i < array.Length; i++) if (index == array[i]) return i;
        return -1;
    }

    /// <summary>
    /// The class runs in edit mode too, so the arc part runs in the editor as well. Picking,
    /// scaling and stepping only happen inside the isPlaying checks or once cameraOrbit has been
    /// set in play mode.
    /// </summary>
    public virtual void Update() {
        int a;
        if (axisReference != null) {
            // Builds a half-circle of radius around axisReference. Point a is pitched by
            // a/N*180-90 degrees, so with N=24 the points run -90, -82.5, … up to 82.5, and the
            // +90 end is never reached.
            for (a = 0; a < arcPoints.Length; a++) arcPoints[a] = axisReference.position + axisReference.rotation * UnityEngine.Quaternion.Euler((System.Convert.ToSingle(a) + 0) / arcPoints.Length * 180f - 90f, 0, 0) * UnityEngine.Vector3.forward * radius;
            for (a = 0; a < arcPoints.Length - 1; a++) UnityEngine.Debug.DrawLine(arcPoints[a], arcPoints[a + 1], UnityEngine.Color.red);
        }

        if (Boo.Lang.Runtime.RuntimeServices.ToBool(UnityEngine.Application.isPlaying)) {
            currentCamera = k.cameraManager.GetCurrentCamera();
            if (currentCamera != null && currentCamera.target != null) {
                // surfacePoint falls back to the camera position. It becomes the point where the
                // camera's forward ray hits globeCollider; if there are several globe hits, the
                // last one in the returned array wins.
                surfacePoint = currentCamera.transform.position;
                if (globeCollider != null) {
                    hits = UnityEngine.Physics.RaycastAll(currentCamera.transform.position, currentCamera.transform.forward, float.PositiveInfinity, currentCamera.GetComponent<UnityEngine.Camera>().cullingMask);
                    for (a = 0; a < hits.Length; a++) if (hits[a].collider == globeCollider) surfacePoint = hits[a].point;
                }

                // surfaceClick is set by DoClick and handled here once, then cleared. The nearest
                // spot to the click point is chosen, but only among spots whose layer the current
                // camera renders.
                if (surfaceClick) {
                    hits = UnityEngine.Physics.RaycastAll(currentCamera.GetComponent<UnityEngine.Camera>().ScreenPointToRay(UnityEngine.Input.mousePosition), float.PositiveInfinity, currentCamera.GetComponent<UnityEngine.Camera>().cullingMask);
                    // If the click ray misses the globe, surfaceClickPoint keeps its previous
                    // value.
                    for (a = 0; a < hits.Length; a++) if (hits[a].collider == globeCollider) surfaceClickPoint = hits[a].point;
                    minimumDistance = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(float.PositiveInfinity);
                    for (a = 0; a < spots.Length; a++) {
                        currentDistance = UnityEngine.Vector3.Distance(surfaceClickPoint, spots[a].anchor.position);
                        // If no spot passes the layer check, selectedSpotIndex stays as it was.
                        if (!(currentDistance >= minimumDistance) && k.cameraManager.IsLayerOnLayerMask(spots[a].root.gameObject.layer, currentCamera.GetComponent<UnityEngine.Camera>().cullingMask)) {
                            minimumDistance = currentDistance;
                            selectedSpotIndex = a;
                        }
                    }

                    // Keeps the stepping position in spotOrder in step with the clicked spot.
                    spotIndex = FindIndexInArray(selectedSpotIndex, spotOrder);
                    if (setButtonCorner != null) setButtonCorner.StartEvent();
                    UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.gameObject.name, " - selectedSpotIndex = "), selectedSpotIndex), ";"), string.Empty));
                    surfaceClick = false;
                }

                UnityEngine.Debug.DrawLine(globeCollider.transform.position, surfaceClickPoint, UnityEngine.Color.red);
                // Turns the arc so it sweeps through the point the camera looks at on the globe,
                // using the parent's up vector to fix the roll.
                axisReference.rotation = UnityEngine.Quaternion.LookRotation(surfacePoint - axisReference.position, axisReference.parent.up);
                cameraOrbit = (kCameraOrbit) currentCamera.gameObject.GetComponent(typeof(kCameraOrbit));
                if (cameraOrbit != null) {
                    float zoomDistance = UnityEngine.Vector3.Distance(cameraOrbit.transform.position, cameraOrbit.target.position);
                    // Normalised zoom: 0 at zoomPositionMinimum and 1 at zoomPositionMaximum. For
                    // example, with a minimum of 10, a maximum of 30 and a distance of 15, the
                    // fraction is 0.25, and the curve turns it into the global spotScale
                    // multiplier.
                    float zoomFraction = (zoomDistance - cameraOrbit.zoomPositionMinimum) / (cameraOrbit.zoomPositionMaximum - cameraOrbit.zoomPositionMinimum);
                    spotScale = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(cameraZoomSpotScaleCurve.Evaluate(zoomFraction));
                }

                // Relies on surfacePoint and arcPoints having been updated earlier in this frame.
                UpdateDistance();
            }
        }

        // cameraOrbit is a field set by the play-mode block above, so this block only runs once
        // such a camera has been found.
        if (zoomTarget != null && zoomTargetCurve != null && cameraOrbit != null) {
            cameraOrbitEulerAnglesX = cameraOrbit.transform.localEulerAngles.x;
            // localEulerAngles.x lies in 0..360. Values above 180 are made negative, for example
            // 350 becomes -10, so the pitch can be compared with the orbit limits.
            if (!(cameraOrbitEulerAnglesX <= 180)) cameraOrbitEulerAnglesX = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(cameraOrbitEulerAnglesX - 360);
            if (!(cameraOrbitEulerAnglesX >= -180)) cameraOrbitEulerAnglesX = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(cameraOrbitEulerAnglesX + 180);
            absOrbitMinimumY = cameraOrbit.GetAbsOrbitMinimumY();
            absOrbitMaximumY = cameraOrbit.GetAbsOrbitMaximumY();
            // The pitch's fraction between the orbit limits. With limits of 10 and 70 and a pitch
            // of 25, the fraction is 0.25. The zoom target moves along the curve only for values
            // in 0..1; NaN, which equal limits can produce, is skipped.
            zoomTargetInterpolation = (cameraOrbitEulerAnglesX - absOrbitMinimumY) / (absOrbitMaximumY - absOrbitMinimumY);
            if (!float.IsNaN(zoomTargetInterpolation) && !(zoomTargetInterpolation < 0) && !(zoomTargetInterpolation > 1)) zoomTarget.position = zoomTargetCurve.interpolation.GetPosition(zoomTargetInterpolation);
        }

        // Spot camera states are captured and applied only while the orbit belongs to the globe
        // camera.
        if (cameraOrbit != null && cameraOrbit.transform == globeCamera.transform) {
            for (a = 0; a < spots.Length; a++) {
                // One-shot capture: the camera's current orbit state is stored into the spot and
                // the flag is cleared. useCameraOrbitControlStateData, by contrast, reapplies the
                // stored state on every frame while it is set.
                if (spots[a].setCameraOrbitControlStateData) {
                    spots[a].cameraOrbitControlStateData.Set(cameraOrbit);
                    spots[a].setCameraOrbitControlStateData = false;
                }

                if (spots[a].useCameraOrbitControlStateData) cameraOrbit.UseCameraOrbitControlStateData(spots[a].cameraOrbitControlStateData);
            }

            // StepBack's flag raises spotIndex and StepForward's flag lowers it. Each flag is
            // consumed once.
            if (spotOrder.Length > 0) {
                if (stepBack) {
                    spotIndex++;
                    stepBack = false;
                }

                if (stepForward) {
                    spotIndex--;
                    stepForward = false;
                }

                int b = 0;
                // b records the direction of the change, so that invisible spots are skipped in
                // that same direction.
                if (spotIndex != lastSpotIndex) {
                    if (spotIndex > lastSpotIndex) b = 1; else b = -1;
                    while (spotIndex < 0) spotIndex += spotOrder.Length;
                    spotIndex %= spotOrder.Length;
                    // Tries at most 2 × spots.Length further positions. If none is visible,
                    // spotIndex stays wherever the loop stopped.
                    if (!IsSpotOnIndexVisible(spotIndex)) for (int c = 0; c < spots.Length * 2f; c++) {
                        if (b > 0) spotIndex++; else spotIndex--;
                        while (spotIndex < 0) spotIndex += spotOrder.Length;
                        spotIndex %= spotOrder.Length;
                        if (IsSpotOnIndexVisible(spotIndex)) {
                            UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("*** ", spotIndex), " "), spots[spotOrder[spotIndex]].name));
                            break;
                        }
                    }

                    spotIndex %= spotOrder.Length;
                    // The spot's orbit state is applied once per change. ResetLastSpotIndex sets
                    // -1, which differs from any valid index, so the next change check in this
                    // block reapplies the state.
                    if (lastSpotIndex != spotIndex) {
                        if (cameraOrbit != null && cameraOrbit.transform == globeCamera.transform) cameraOrbit.UseCameraOrbitControlStateData(spots[spotOrder[spotIndex]].cameraOrbitControlStateData, true, false);
                        lastSpotIndex = spotIndex;
                    }

                    // WindowData is searched for when the cached reference is null and then reused
                    // while found; its contentIndex follows the spot at spotIndex.
                    if (windowData == null) windowData = (WindowData) UnityEngine.Object.FindObjectOfType(typeof(WindowData));
                    if (windowData != null) windowData.contentIndex = GetWindowDataIndex(spots[spotOrder[spotIndex]]);
                }
            }
        }
    }

    /// <summary>
    /// Returns -1 when the spot has no bookObject. A bookObject name missing from the table makes
    /// the indexer throw KeyNotFoundException.
    /// </summary>
    public virtual int GetWindowDataIndex(LegendaryBuildingsSpotData spot) {
        int windowDataIndex = System.Convert.ToInt32(-1);
        if (spot.bookObject != null) windowDataIndex = windowDataIndexTable[spot.bookObject.name];
        return windowDataIndex;
    }

    /// <summary>
    /// Takes a position in spotOrder, not a spot index. It returns false when the position is out
    /// of range; otherwise the spot is visible when its root's layer is in currentCamera's culling
    /// mask, which requires currentCamera to be set.
    /// </summary>
    public virtual bool IsSpotOnIndexVisible(int spotIndex) {
        return spotIndex > -1 && spotIndex < spotOrder.Length && k.cameraManager.IsLayerOnLayerMask(spots[spotOrder[spotIndex]].root.gameObject.layer, currentCamera.GetComponent<UnityEngine.Camera>().cullingMask);
    }

    /// <summary>
    /// Only raises a flag. Update acts on it on a play frame while the globe camera orbits and
    /// spotOrder is not empty.
    /// </summary>
    public virtual void StepBack() {
        stepBack = true;
    }

    public virtual void StepForward() {
        stepForward = true;
    }

    /// <summary>
    /// -1 never equals a valid position, so Update treats the next frame as a change. It then
    /// reapplies the orbit state and the window content for the current spot.
    /// </summary>
    public virtual void ResetLastSpotIndex() {
        lastSpotIndex = -1;
    }

    public virtual void UpdateDistance() {
        int a;
        int b;
        minimumDistance = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(float.PositiveInfinity);
        // Finds the arc point nearest surfacePoint. If the arc has no points, closestArcPointIndex
        // keeps its old value.
        for (b = 0; b < arcPoints.Length; b++) {
            currentDistance = UnityEngine.Vector3.Distance(surfacePoint, arcPoints[b]);
            if (!(currentDistance >= minimumDistance)) {
                minimumDistance = currentDistance;
                closestArcPointIndex = b;
            }
        }

        // A spot's distance is the smallest value, over all arc points, of the distance from the
        // spot to the point plus the chord from that point to the closest arc point. For example,
        // a spot 1 unit from point 3, which is 5 units from the closest point, scores 6 unless
        // another point gives less.
        for (a = 0; a < spots.Length; a++) {
            minimumDistance = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(float.PositiveInfinity);
            for (b = 0; b < arcPoints.Length; b++) {
                currentDistance = UnityEngine.Vector3.Distance(spots[a].anchor.position, arcPoints[b]);
                currentDistance = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(currentDistance + UnityEngine.Vector3.Distance(arcPoints[closestArcPointIndex], arcPoints[b]));
                if (!(currentDistance >= minimumDistance)) minimumDistance = currentDistance;
            }

            // The name is rebuilt each frame from the root name, the distance and the book name,
            // plus " *" when an orbit state is stored and " *" when both page materials exist.
            spots[a].distance = minimumDistance;
            spots[a].name = spots[a].root.name;
            spots[a].name = Boo.Lang.Runtime.RuntimeServices.op_Addition(spots[a].name, " - ");
            spots[a].name = Boo.Lang.Runtime.RuntimeServices.op_Addition(spots[a].name, spots[a].distance);
            spots[a].name = Boo.Lang.Runtime.RuntimeServices.op_Addition(spots[a].name, " - ");
            spots[a].name = Boo.Lang.Runtime.RuntimeServices.op_Addition(spots[a].name, spots[a].bookObject.name);
            spots[a].name = Boo.Lang.Runtime.RuntimeServices.op_Addition(spots[a].name, !Boo.Lang.Runtime.RuntimeServices.ToBool(spots[a].cameraOrbitControlStateData.IsSet()) ? string.Empty : " *");
            spots[a].name = Boo.Lang.Runtime.RuntimeServices.op_Addition(spots[a].name, !(spots[a].materialA != null && spots[a].materialB != null) ? string.Empty : " *");
        }

        // The closestSpotIndex drawn here is the one from the previous frame, because it is
        // recomputed below.
        if (closestSpotIndex > -1 && closestArcPointIndex > -1) {
            UnityEngine.Debug.DrawLine(spotParent.transform.position, arcPoints[closestArcPointIndex], UnityEngine.Color.green);
            UnityEngine.Debug.DrawLine(arcPoints[closestArcPointIndex], spots[closestSpotIndex].anchor.position, UnityEngine.Color.green);
        }

        // In step mode, both closest and selected come from spotOrder. Otherwise only
        // closestSpotIndex is recomputed from distance, and selectedSpotIndex is left untouched.
        if (selectSpotBySteps && spotIndex > -1) {
            closestSpotIndex = spotOrder[spotIndex];
            selectedSpotIndex = spotOrder[spotIndex];
        } else {
            minimumDistance = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(float.PositiveInfinity);
            for (a = 0; a < spots.Length; a++) if (!(spots[a].distance >= minimumDistance)) {
                minimumDistance = spots[a].distance;
                closestSpotIndex = a;
            }
        }

        // pageTurning is true only while the page clip plays with its time strictly between 0 and
        // its length.
        if (bookPageAnimation.isPlaying && !(bookPageAnimation[bookPageAnimation.clip.name].time <= 0)) if (!(bookPageAnimation[bookPageAnimation.clip.name].time < bookPageAnimation[bookPageAnimation.clip.name].length)) pageTurning = false; else pageTurning = true;
        else pageTurning = false;
        // A selection change waits for the page turn to finish. The very first selection goes
        // straight to the page animation. Later ones first play bookShrink at speed 3 and hide the
        // arrows, and the following frames wait for the shrink to end.
        if (lastSelectedSpotIndex != selectedSpotIndex && !Boo.Lang.Runtime.RuntimeServices.ToBool(pageTurning)) {
            if (lastSelectedSpotIndex > -1) {
                if (!waitingForShrinking) {
                    waitingForShrinking = true;
                    bookObjectAnimation[bookEnlarge.name].enabled = false;
                    bookObjectAnimation[bookEnlarge.name].time = 0;
                    bookObjectAnimation[bookEnlarge.name].speed = 0;
                    bookObjectAnimation[bookEnlarge.name].weight = 0;
                    bookObjectAnimation.clip = bookShrink;
                    bookObjectAnimation[bookShrink.name].enabled = true;
                    bookObjectAnimation[bookShrink.name].time = 0;
                    bookObjectAnimation[bookShrink.name].speed = 3;
                    bookObjectAnimation[bookShrink.name].weight = 1;
                    HideArrows();
                    playPageAnim = false;
                }
            } else playPageAnim = true;
            // The shrink clip has reached its length, so the page swap may go ahead on this same
            // frame.
            if (waitingForShrinking && !(bookObjectAnimation[bookObjectAnimation.clip.name].time < bookObjectAnimation[bookObjectAnimation.clip.name].length) && bookObjectAnimation.clip == bookShrink) {
                playPageAnim = true;
                waitingForShrinking = false;
            }

            // The outgoing pages receive the previous spot's materials and the incoming pages the
            // new spot's. Only the selected spot's book and text are shown. Both animations
            // restart from 0, and the book object switches to bookEnlarge at speed 1.
            if (playPageAnim) {
                if (fromPageA != null && fromPageB != null && lastSelectedSpotIndex > -1) {
                    fromPageA.material = spots[lastSelectedSpotIndex].materialA;
                    fromPageB.material = spots[lastSelectedSpotIndex].materialB;
                }

                if (toPageA != null && toPageB != null && selectedSpotIndex > -1) {
                    toPageA.material = spots[selectedSpotIndex].materialA;
                    toPageB.material = spots[selectedSpotIndex].materialB;
                }

                for (a = 0; a < spots.Length; a++) if (a != selectedSpotIndex) {
                    spots[a].bookObject.SetActive(false);
                    if (spots[a].text != null) spots[a].text.SetVisible(false);
                } else {
                    spots[a].bookObject.SetActive(true);
                    if (spots[a].text != null) spots[a].text.SetVisible(true);
                }

                bookPageAnimation.Play();
                bookPageAnimation[bookPageAnimation.clip.name].time = 0;
                bookObjectAnimation[bookShrink.name].enabled = false;
                bookObjectAnimation[bookShrink.name].time = 0;
                bookObjectAnimation[bookShrink.name].speed = 0;
                bookObjectAnimation[bookShrink.name].weight = 0;
                bookObjectAnimation.clip = bookEnlarge;
                bookObjectAnimation[bookEnlarge.name].enabled = true;
                bookObjectAnimation[bookEnlarge.name].time = 0;
                bookObjectAnimation[bookEnlarge.name].speed = 1;
                bookObjectAnimation[bookEnlarge.name].weight = 1;
                bookObjectAnimation.Play();
                // Recording the selection stops this block from running again until the selection
                // changes.
                lastSelectedSpotIndex = selectedSpotIndex;
                playPageAnim = false;
            }
        }

        // Runs once after bookEnlarge ends, because its speed is set to 0 here. Arrows are shown
        // only when more than one spot is visible; otherwise only the book collider is shown.
        if (!(bookObjectAnimation[bookObjectAnimation.clip.name].speed <= 0) && !(bookObjectAnimation[bookObjectAnimation.clip.name].time < bookObjectAnimation[bookObjectAnimation.clip.name].length) && bookObjectAnimation.clip == bookEnlarge) {
            if (Boo.Lang.Runtime.RuntimeServices.ToBool(MultipleSpotsVisible())) ShowArrows(); else ShowBookCollider();
            bookObjectAnimation[bookObjectAnimation.clip.name].speed = 0;
        }

        // The closest spot targets maximumScale and every other spot minimumScale.
        for (a = 0; a < spots.Length; a++) if (a != closestSpotIndex) spots[a].scale = minimumScale; else spots[a].scale = maximumScale;
        for (a = 0; a < spots.Length; a++) {
            // Eases toward the target scale. With a speed of 10 at 60 fps, each frame closes about
            // 17% of the gap. The result is then multiplied by the zoom-based spotScale.
            spots[a].lerpedScale = System.Convert.ToSingle(UnityEngine.Mathf.Lerp(spots[a].lerpedScale, spots[a].scale, Boo.Lang.Runtime.RuntimeServices.UnboxSingle(UnityEngine.Time.deltaTime * spotScaleLerpSpeed)));
            spots[a].root.localScale = UnityEngine.Vector3.one * spots[a].lerpedScale * spotScale;
        }
    }

    /// <summary>
    /// Passes positions 0..spots.Length-1 to IsSpotOnIndexVisible, which reads them through
    /// spotOrder; when spotOrder is a full permutation, every spot is checked. It returns as soon
    /// as a second visible spot is counted.
    /// </summary>
    public virtual bool MultipleSpotsVisible() {
        int a;
        int b = 0;
        for (a = 0; a < spots.Length; a++) {
            if (IsSpotOnIndexVisible(a)) b++;
            if (b > 1) return true;
        }

        return false;
    }

    /// <summary>
    /// Hiding the arrows also hides the book collider, and ShowArrows shows it again.
    /// </summary>
    public virtual void HideArrows() {
        UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.gameObject.name, " - HideArrows"), string.Empty));
        if (setButtonCornerHide != null) setButtonCornerHide.StartEvent();
        HideBookCollider();
    }

    public virtual void ShowArrows() {
        UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(this.gameObject.name, " - ShowArrows"), string.Empty));
        if (setButtonCornerShow != null) setButtonCornerShow.StartEvent();
        ShowBookCollider();
    }

    public virtual void ShowBookCollider() {
        if (setBookColliderShow != null) setBookColliderShow.StartEvent();
    }

    public virtual void HideBookCollider() {
        if (setBookColliderHide != null) setBookColliderHide.StartEvent();
    }

    /// <summary>
    /// The Out event is started when the book camera is enabled and the In event when it is
    /// disabled.
    /// </summary>
    public virtual void BookClick(object[] @params) {
        if (bookCamera != null) {
            if (bookCamera.enabled && bookCameraTemplateEventOut != null) bookCameraTemplateEventOut.StartEvent();
            if (!bookCamera.enabled && bookCameraTemplateEventIn != null) bookCameraTemplateEventIn.StartEvent();
        }
    }

    /// <summary>
    /// params[0] must be the clicked GameObject. A globe click is resolved by the next Update. A
    /// spot click selects at once, applies its orbit state and switches to step mode; nothing here
    /// clears that mode again.
    /// </summary>
    public virtual void DoClick(object[] @params) {
        UnityEngine.GameObject a = (UnityEngine.GameObject) Boo.Lang.Runtime.RuntimeServices.Coerce(@params[0], typeof(UnityEngine.GameObject));
        int b;
        if (a == globeCollider.gameObject) surfaceClick = true;
        else for (b = 0; b < spots.Length; b++) if (a == spots[b].collider.gameObject) {
            selectedSpotIndex = b;
            spotIndex = FindIndexInArray(b, spotOrder);
            if (setButtonCorner != null) setButtonCorner.StartEvent();
            selectSpotBySteps = true;
            if (cameraOrbit != null && cameraOrbit != null && cameraOrbit.transform == globeCamera.transform) cameraOrbit.UseCameraOrbitControlStateData(spots[b].cameraOrbitControlStateData, true, false);
            UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("DoClick ", spots[b].name));
            break;
        }
    }
}
