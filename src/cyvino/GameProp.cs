/*
 * Pickup on the map. When a collider tagged Player enters its trigger, the prop moves itself to
 * the world origin and hands its effect to the map player controller according to curPropType.
 */
using UnityEngine;

namespace cyvino
{
    public class GameProp : MonoBehaviour
    {
        public enum PropType
        {
            XuePing,
            DuPing,
            FirePill,
            ThunderPill,
            PoisonPill,
            None
        }

        public PropType curPropType;

        void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                // The prop is relocated before its effect runs. PropType.None matches no case, so
                // a prop of that type is only moved.
                transform.position = Vector3.zero;
                switch (curPropType)
                {
                    case PropType.XuePing:
                        GameController.Instance.mapPlayerController.PickedUpXuePing();
                        break;
                    case PropType.DuPing:
                        GameController.Instance.mapPlayerController.PickedUpDuPing();
                        break;
                    case PropType.FirePill:
                        GameController.Instance.mapPlayerController.PickedUpFirePill();
                        break;
                    case PropType.ThunderPill:
                        GameController.Instance.mapPlayerController.PickedUpThunderPill();
                        break;
                    case PropType.PoisonPill:
                        GameController.Instance.mapPlayerController.PickedUpPoisonPill();
                        break;
                }
            }
        }
    }
}
