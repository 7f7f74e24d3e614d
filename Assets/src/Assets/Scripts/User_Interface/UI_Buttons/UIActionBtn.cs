/*
 * Button that, besides normal UIButton input handling, tells UIManager how long to keep its input
 * ray active, with factories that create a named GameObject carrying the button.
 */
using UnityEngine;

[AddComponentMenu("EZ GUI/Controls/Action Button")]
public class UIActionBtn : UIButton
{
   /// <summary>
   /// Deleted buttons ignore input, and disabled or hidden ones get only base handling. Repeating
   /// buttons keep the ray constant while ACTIVE and inactive otherwise; others request a momentary
   /// ray when the event matches whenToInvoke.
   /// </summary>
   public override void OnInput(ref POINTER_INFO ptr)
   {
      if (this.deleted)
         return;
      if (!this.m_controlIsEnabled || this.IsHidden())
      {
         base.OnInput(ref ptr);
      }
      else
      {
         if (this.repeat)
            UIManager.instance.RayActive = this.controlState == UIButton.CONTROL_STATE.ACTIVE ? UIManager.RAY_ACTIVE_STATE.Constant : UIManager.RAY_ACTIVE_STATE.Inactive;
         else if (ptr.evt == this.whenToInvoke)
            UIManager.instance.RayActive = UIManager.RAY_ACTIVE_STATE.Momentary;
         base.OnInput(ref ptr);
      }
   }

   public static UIActionBtn Create(string name, Vector3 pos)
   {
      return (UIActionBtn) new GameObject(name)
      {
         transform = {
            position = pos
         }
      }.AddComponent(typeof (UIActionBtn));
   }

   public static UIActionBtn Create(string name, Vector3 pos, Quaternion rotation)
   {
      return (UIActionBtn) new GameObject(name)
      {
         transform = {
            position = pos,
            rotation = rotation
         }
      }.AddComponent(typeof (UIActionBtn));
   }
}
