/*
 * Declares a Unity component with no fields or behaviour.
 */
using UnityEngine;

namespace Atom
{
    public class FilpOver : MonoBehaviour
    {
    }
}
