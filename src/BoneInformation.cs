/*
 * Records a rigidbody's local position, rotation and scale through setBoneInfo, which must run
 * first; resetBone then makes that body kinematic and restores the recorded pose.
 */
using UnityEngine;

public class BoneInformation{

	public Vector3 position;
	public Quaternion rotation;
	public Vector3 size;
	public Rigidbody bone;

	public BoneInformation() {}

	public void setBoneInfo(Rigidbody targetBone){
		position = targetBone.transform.localPosition;
		rotation = targetBone.transform.localRotation;
		size = targetBone.transform.localScale;
		bone = targetBone;
	}

	public void resetBone(){
		bone.isKinematic = true;
		bone.transform.localPosition = position;
		bone.transform.localScale = size;
		bone.transform.localRotation = rotation;
	}

}
