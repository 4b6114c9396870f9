/* ================================================
 * INFORMATION
 *	FILE: UnitBomb.cs
 *	USE: Bomb class
 * ================================================ */

using UnityEngine;

/// <summary>
/// Bomb Building class
/// </summary>
public class UnitBomb : UnitArchitecture {
    /// <summary>
    /// Explosive radius
    /// </summary>
    public float effRange;
    /// <summary>
    /// Explosive hurt
    /// </summary>
    public float damage;
  
    public override void Start() {
        base.Start();
        // Set after base.Start(), so this value replaces whatever the inspector held.
        isHostHit = true;
    }

    /// <summary>
    /// Replaces the base death: it damages each creep collider within effRange, then spawns the
    /// death effect without the direction-based rotation, plays the sound and unspawns at once,
    /// without raising OnDeadHand.
    /// </summary>
    protected override void Dead() {     
        LayerMask cLayer = (LayerMask)(1 << LayerManager.LayerCreep());
        LayerMask czLayer = (LayerMask)(1 << LayerManager.LayerCreepF());
        // Both creep layers go into one bit mask, so a single sphere query finds creeps on either
        // layer.
        LayerMask allLay = cLayer | czLayer;
        Collider[] colliders = Physics.OverlapSphere(transform.position, effRange, allLay);
        if (colliders.Length > 0) {
            for (int i = 0; i < colliders.Length; i++) {
                if (colliders[i] == null)
                    continue;
                // Colliders with no UnitCreep on the same object are skipped.
                UnitCreep unit = colliders[i].gameObject.GetComponent<UnitCreep>();
                if (unit == null)
                    continue;
                unit.ApplyDamage(damage);
            }
        }
    
        //Death spawn particles
        if (deadEffect != null) {
            ObjectPoolManager.Spawn(deadEffect, thisT.position, Quaternion.identity);
        }
        //Play death sound
        if (audioDead != null) {
            AudioManager.PlaySound(audioDead, thisT.position);
        }
      
        //Could delay a few seconds
        StartCoroutine(Unspawn(0));
    }

    /// <summary>
    /// Editor outline of the blast radius: a circle of radius effRange in the local XZ plane, drawn
    /// in the object's local space, so its scale and rotation apply.
    /// </summary>
    void OnDrawGizmos() {
        
        if (effRange > 0) {
            float theta = 0.1f;
            if (theta < 0.0001f) theta = 0.0001f;
            Matrix4x4 oldMaterix = Gizmos.matrix;
            Gizmos.matrix = transform.localToWorldMatrix;
            Color oldColor = Gizmos.color;
            Gizmos.color = Color.white;
           
            Vector3 beginPoint = Vector3.zero;
            Vector3 firstPoint = Vector3.zero;
            // Steps of 0.1 radians give about 63 points; the first is only stored, and the closing
            // line below joins the last point back to it.
            for (float theta1 = 0; theta1 < 2 * Mathf.PI; theta1 += theta) {
                float x = effRange * Mathf.Cos(theta1);
                float z = effRange * Mathf.Sin(theta1);
              
                Vector3 endPoint = new Vector3(x, 0, z);
                if (theta1 == 0) {
                    firstPoint = endPoint;
                }
                else {
                    Gizmos.DrawLine(beginPoint, endPoint);
                }
                beginPoint = endPoint;
            }
            Gizmos.DrawLine(firstPoint, beginPoint);
            Gizmos.color = oldColor;
            Gizmos.matrix = oldMaterix;
        } 
    }
}
