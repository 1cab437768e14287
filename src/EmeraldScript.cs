/*
 * Flies a spinning emerald along a randomly bent curve to the emerald counter, then returns it to
 * its pool. FlyToEmeraldCounter builds the path at once, but assignPath hands it to Update only
 * after the delay and turns the trail on then. Update moves the gem each frame and, unless it is a
 * removal emerald, credits emVal to the counter panels.
 */
using UnityEngine;

public class EmeraldScript : MonoBehaviour {
	MainMenuDirectorScript mainMenuDirector;
	DirectorScript directorScript;
	public float EmeraldTrailTime;
	public Vector3 initialAngularVelocity;
	public TrailRenderer tr;
	
	PolynomialPath tempPath;

	PolynomialPath path;
	public float MoveSpeed;
	public bool isRemoveEmerald;
	GameObjectPool poolToReturnTo;
	float emVal;
	void Awake() {
		if (GameObject.Find("Director") != null) {
			directorScript = GameObject.Find("Director").GetComponent<DirectorScript>();
		} else {
			mainMenuDirector = GameObject.Find ("MainMenuDirector").GetComponent<MainMenuDirectorScript>();
		}
		// Awake leaves no pool, so a later Reset must supply one before the gem lands, because
		// RemoveSelf returns it there.
		Reset(null);
	}
	public void Reset (GameObjectPool poolToReturnToIn) {
		isRemoveEmerald = false;
		poolToReturnTo = poolToReturnToIn;
		path = null;
		// A zero trail time keeps the trail hidden while the gem is pooled or waiting out its
		// delay.
		tr.time = 0f;
	}
	public void FlyToEmeraldCounter(Vector3 startPos, Vector3 EmeraldTarget, float delay, float emValIn = 1f) {
		emVal = emValIn;
		// The path is timed from when the delay ends, so each gem flies the whole curve.
		tempPath = PolynomialPath.CurveFlyToTarget(EmeraldTarget, startPos, MoveSpeed, Time.time + delay);
		Invoke ("assignPath", delay);
	}
	private void assignPath() {
		path = tempPath;
		if (!isRemoveEmerald) {
			tr.time = EmeraldTrailTime;
		} else {
			tr.time = 0f;
		}
	}
	public void RemoveSelf () {
		poolToReturnTo.ReturnObject(gameObject);
	}

	void Update () {
		// The spin is a fixed step per frame scaled by timeScale, so it stops at a time scale of
		// zero.
		transform.localRotation *= Quaternion.Euler(initialAngularVelocity * Time.timeScale);
		if (path != null) {
			bool DoneAnimating;
			Vector3 pathPos = path.AnimateAlongPath(out DoneAnimating);
			if (DoneAnimating) {
				if (!isRemoveEmerald) {
					if (directorScript != null) {
						// In gameplay only the gameplay panel is credited; in the main menu both
						// panels are.
						directorScript.emeraldPanelScript.EmeraldArrived(emVal);
					} else {
						mainMenuDirector.emeraldPanelScript.EmeraldArrived(emVal);
						mainMenuDirector.emeraldGameOverPanelScript.EmeraldArrived(emVal);
					}
				}
				RemoveSelf();
				path = null;
			} else {
				transform.position = pathPos;
			}
		}
	}
}
