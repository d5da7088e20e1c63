/*
 * Registers the assigned DragonBones data with the shared factory first, since building needs it,
 * then builds a walking "DragonBoy" armature, places it and mirrors it horizontally.
 */
using UnityEngine;
using DragonBones;

public class HelloDragonBones : MonoBehaviour 
{
    public UnityDragonBonesData dragonBoneData;

    private void Start()
    {
        UnityFactory.factory.LoadData(dragonBoneData);

        var armatureComponent = UnityFactory.factory.BuildArmatureComponent("DragonBoy");
        armatureComponent.animation.Play("walk");
        armatureComponent.transform.localPosition = new Vector3(5.0f, 0.0f, 1.0f);

        armatureComponent.armature.flipX = true;
    }
}
