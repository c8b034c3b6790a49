/*
 * Keeps a blob shadow under a rigged character by moving it to the average horizontal position of
 * its Hip, Spine and Chest bones. Start shrinks the shadow to 70%, raises it to the fixed height
 * and looks the bones up with EffectUtilities.FindChildRecursive. Update moves the shadow only
 * when it and all three bones are found.
 */
using UnityEngine;

public class BlobShadow : MonoBehaviour
{
    public GameObject shadowObject;
    private Transform hip;
    private Transform spine;
    private Transform chest;
    private float blobShadowHeight = 0.12f;

    private void Start()
    {
        if( shadowObject )
        {
            shadowObject.transform.localScale *= 0.7f;
            shadowObject.transform.localPosition = new Vector3( 0f, blobShadowHeight, 0f );
        }
        hip = EffectUtilities.FindChildRecursive( transform, "Hip" );
        spine = EffectUtilities.FindChildRecursive( transform, "Spine" );
        chest = EffectUtilities.FindChildRecursive( transform, "Chest" );
    }

    private void Update()
    {
        if ( shadowObject != null && hip != null && spine != null && chest != null )
        {
            var hPos = hip.transform.TransformPoint( Vector3.zero );
            var spPos = spine.transform.TransformPoint( Vector3.zero );
            var chPos = chest.transform.TransformPoint( Vector3.zero );
            // 0.3333 approximates one third, so x and z are the mean of the three bone positions,
            // while y stays at blobShadowHeight in world space.
            shadowObject.transform.position = new Vector3( .3333f*( hPos.x + spPos.x + chPos.x ), blobShadowHeight, .3333f*( hPos.z + spPos.z + chPos.z ) );
        }
    }
}
