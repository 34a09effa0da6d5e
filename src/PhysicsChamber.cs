/*
 * Builds a four-walled box around a physics area of a given size and fits an orthographic camera
 * to its height. Outside the editor, Init destroys every renderer and mesh filter under it, so the
 * walls stay in place with no visible mesh. Setup places the walls and chooses which of them are
 * active; AdjustToScreenRegion moves the whole chamber.
 */
using UnityEngine;
using WelreNia;

namespace WelreNia
{
    public class PhysicsChamber : TBBase
    {
        public Transform Top, Bottom, Left, Right;
        public Transform SceneRoot;
        public Camera PhysicShapeCamera;



        protected override void Init ()
        {
            base.Init ();
            if(!Application.isEditor)
            {
                Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
                foreach(Renderer render in renderers)
                {
                    Destroy(render);
                }

                MeshFilter[] meshFilter = GetComponentsInChildren<MeshFilter>(true);
                foreach(MeshFilter mesh in meshFilter)
                {
                    Destroy(mesh);
                }
            }



        }

        public void Setup(Vector2 sceneSize, bool bottom, bool top, bool right, bool left)
        {
            float widthU = sceneSize.x;
            float heightU = sceneSize.y;


            Top.SetLocalScaleX(widthU);
            // Each wall sits just outside the area: half the scene size plus half the wall's own
            // thickness, e.g. height 10 and thickness 1 put it at y 5.5, so its inner face meets
            // the scene edge.
            Top.SetLocalPositionY(heightU / 2 + Top.localScale.y / 2);

            Bottom.SetLocalScaleX(widthU);
            Bottom.SetLocalPositionY((heightU / 2 + Bottom.localScale.y / 2) * -1);

            Right.SetLocalScaleY(heightU);
            Right.SetLocalPositionX(widthU / 2 + Right.localScale.x / 2);

            Left.SetLocalScaleY(heightU);
            Left.SetLocalPositionX((widthU / 2 + Left.localScale.x / 2) * -1);



            // All four walls are resized on every call, but only the requested ones are switched
            // on.
            Top.gameObject.SetActive(top);
            Bottom.gameObject.SetActive(bottom);
            Left.gameObject.SetActive(left);
            Right.gameObject.SetActive(right);


            // Orthographic size is half the vertical extent, so the camera frames exactly the
            // scene height.
            PhysicShapeCamera.orthographicSize = heightU / 2;
        }

        public void AdjustToScreenRegion(Vector2 region)
        {
            // The Vector2 is widened to a Vector3 with z set to 0.
            myTransform.localPosition = region;
        }


    }
}
