/*
 * Stores book-wide settings such as orientation, swiping, normal scene count, book ID, version and
 * double-size text rendering. Only the orientation setter raises an event, passing true for
 * landscape and false for portrait.
 */
using System;
using UnityEngine;

namespace WelreNia
{
    public class BookModel : TBBase
    {
        public Action<Boolean> OnOrientationChanged;

        [SerializeField]
        private Boolean bookOrientationLandscape;

        public Boolean allowSwiping;

        public int normalSceneCount = 0;

        public string uniqueBookID = string.Empty;
        public bool doubleSizeTextRendering = true;

        public int bookVersion = 1;

        public Boolean IsBookLandscape()
        {
            return bookOrientationLandscape;
        }

        public void SetBookOrientation(Boolean landscape)
        {
            bookOrientationLandscape = landscape;

            if (OnOrientationChanged != null)
            {
                OnOrientationChanged(landscape);
            }
        }
    }
}
