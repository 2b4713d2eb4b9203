/*
 * Plays a one-shot hammer effect. PlayAnim builds a DragonBones armature named BigHammer under
 * nodeSkill, plays its left animation once and plays a sound. It also schedules this object's
 * destruction after two seconds, and OnDestroy then disposes the armature. The effect is mirrored
 * when this object sits to the right of its parent's origin.
 */
using UnityEngine;
using DragonBones;

public class AnimBigHammer : MonoBehaviour
{
    private UnityArmatureComponent animatorSkill;
    public GameObject nodeSkill;

    public void PlayAnim()
    {
        createHammer();
        Destroy(this.gameObject, 2.0f);
        SoundEffectManager.sharedSoundManager().PlaySoundEffect("Hammer",1.0f, 0.2f);
    }

    private void createHammer()
    {
        int scale = 105;
        
        animatorSkill = UnityFactory.factory.BuildArmatureComponent("BigHammer");

        if (animatorSkill == null)
        {
            Debug.LogWarning("Can NOT Find DragonBone BigHammer ");
            return;
        }
        
        GameObject skillObj = animatorSkill.gameObject;
        skillObj.transform.parent = nodeSkill.transform;
        skillObj.transform.localPosition = new Vector3(0, 0, 0);
        skillObj.transform.localEulerAngles = Vector3.zero;
        
        Vector3 sourceScale = skillObj.transform.localScale;
        // The scale of 105 applies to x and y only, and z keeps the armature's own value.
        skillObj.transform.localScale = new Vector3(scale, scale, sourceScale.z);
        animatorSkill.sortingLayerName = TALVOZODefine.HightLightLayer3;
        
        animatorSkill.animation.Play("left", 1);

        // When this object's local x is positive, the whole skill node turns 180 degrees around Y,
        // which mirrors the hammer.
        if(this.gameObject.transform.localPosition.x > 0)
        {
            nodeSkill.transform.localRotation = Quaternion.Euler(0, 180, 0);
        }
    }
    
    void OnDestroy()
    {
        // The armature is null when the build failed or PlayAnim never ran.
        if (animatorSkill != null)
        {
            animatorSkill.Dispose(true);
        }
    }
}
