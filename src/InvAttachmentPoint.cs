using UnityEngine;

/// <summary>
/// Example script showing how items and equipment can attach to the following bone.
/// It's important that attachment points have no scale associated with them.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	/// <summary>
	/// Item slot where the object will be attached to. If set, only equipped item models with this slot will attach here.
	/// </summary>
	
	public InvBaseItem.Slot slot;
	
	GameObject mPrefab;
	GameObject mChild;
	
	/// <summary>
	/// Attach the specified prefab to this object. If the prefab has already been attached, nothing happens.
	/// </summary>
	
	public GameObject Attach (GameObject prefab)
	{
		// Attaching the same prefab again keeps the existing child. Passing null removes the
		// child.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;
			
			if (mChild != null) Destroy(mChild);
			
			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = GameObject.Instantiate(mPrefab, t.position, t.rotation) as GameObject;
				Transform trans = mChild.transform;
				// Parenting and then resetting the local values seats the model exactly on this
				// point. Any scale on the point carries over to the model.
				trans.parent = t;
				trans.localPosition = Vector3.zero;
				trans.localRotation = Quaternion.identity;
				trans.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
