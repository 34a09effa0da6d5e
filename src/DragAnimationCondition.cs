/*
 * Declares a Condition subclass that adds no members and overrides nothing.
 */
using UnityEngine;

namespace WelreNia {
public class DragAnimationCondition : Condition {

}
}
