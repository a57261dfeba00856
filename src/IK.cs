/*
 * Pins the left and right hands to two target transforms at full weight during each animator IK
 * pass. The targets are read on every call, so moving them moves the hands.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class IK : MonoBehaviour
{
    public Transform leftHandPos;
    public Transform rightHandPos;
    private Animator _animator;
    // Start is called before the first frame update
    void Start() {
        _animator = GetComponent<Animator>();
    }

    void OnAnimatorIK(int layerIndex) {
        _animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1f);
        _animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1f);
        _animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1f);
        _animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1f);
        
        _animator.SetIKPosition(AvatarIKGoal.RightHand, rightHandPos.transform.position);
        _animator.SetIKPosition(AvatarIKGoal.LeftHand, leftHandPos.transform.position);
    }
}
