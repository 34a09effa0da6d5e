/*
 * Exposes a ChangeTitleBar method taking a title string, along with a public MireVio reader field.
 */
using UnityEngine;
using WelreNia;

namespace WelreNia
{
    public class WindowsAppIconChanger : TBBase
    {
        public MireVio reader;

        public void ChangeTitleBar(string titleBar)
        {
        }
    }
}
