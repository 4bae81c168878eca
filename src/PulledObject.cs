/*
 * Pooled object that records its position in Init and, on PutBack, restores it and hands itself
 * back to its owner.
 */
using UnityEngine;

public abstract class PulledObject : MonoBehaviour
{
    private SimplePuller _owner;
    public Vector3 basePosition;

	public abstract void Dectivate();
	public abstract void Activate();

    public void Init(SimplePuller owner)
    {
        _owner = owner;
        basePosition = transform.position;
    }

	public virtual void PutBack()
	{
		transform.position = basePosition;
		_owner.PutObjectBack(this);
	}
}
