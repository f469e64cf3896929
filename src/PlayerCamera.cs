using UnityEngine;

/// <summary>
/// Follows the player from behind. Rotation is the yaw it turns to at turnSpeed; with cam control
/// off it holds still where it is.
/// </summary>
public class PlayerCamera : MonoBehaviour
{
	public Transform target;
	public float height = 3f;
	public float turnSpeed = 360f;
	public float shakeDuration = 0.3f;

	float yaw;
	float targetYaw;
	bool camControl = true;
	float shakeAmount;
	float shakeEnd;

	public float Rotation
	{
		get { return yaw; }
		set { targetYaw = value; }
	}

	public void toggleCamControl(bool hasControl)
	{
		camControl = hasControl;
	}

	public void Shake(float amount)
	{
		shakeAmount = amount;
		shakeEnd = Time.time + shakeDuration;
	}

	void LateUpdate()
	{
		if (!camControl)
			return;

		yaw = Mathf.MoveTowards(yaw, targetYaw, turnSpeed * Time.deltaTime);

		// The menu screens pull the camera closer than play does.
		float distance = GameSystem.instance.isPlaying ? GameUiController.instance.playCamDistance : GameUiController.instance.pausedCamDistance;
		Vector3 position = target.position - Quaternion.Euler(0, yaw, 0) * Vector3.forward * distance + Vector3.up * height;
		if (Time.time < shakeEnd)
			position += new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * shakeAmount;

		transform.position = position;
		transform.LookAt(target.position + Vector3.up);
	}
}
