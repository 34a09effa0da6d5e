 /*
  * Switches the reader between normal page scenes and AR scenes, and steps through the AR targets.
  * StartAR hides the region camera, unloads the current scene, and turns on the AR objects, UI and
  * camera before loading an AR scene. StopAR reverses this and reloads the last normal scene.
  * ReceiveTargetSceneMapping must run before any scene load, because LoadScene looks up the target
  * image and size by scene name. AR page numbers come after the normal scenes, so currentScene is
  * the page number minus bookModel.normalSceneCount, and Next and Previous wrap it within the
  * target list.
  */
 using System.Collections.Generic;
 using UnityEngine;
 
 namespace WelreNia
 {
     	public class ARViewerCoordinator : TBBase {

		
		public Camera ARCamera;
		public GameObject ARLogic;
		public GameObject VisualBlocker;
		public GameObject landscapeARViewerUI;
		public GameObject portraitARViewerUI;
		public string RuntimeDataSetName = "ar";

		public TBSceneCoordinator SceneCoordinator;
		
		[Header("Models")]
		public BookModel bookModel;
		public ARModel arModel;
		public TBSceneModel sceneModel;
		public LanguageModel languageModel;
		public TextbladeModel bladeModel;
		
		/// <summary>
		/// Zero-based position in arTargetNames. For example, with normalSceneCount 12, page 14
		/// gives 2.
		/// </summary>
		private int currentScene = 0;
		private bool arStarted = false;

		public KeyboardControls[] keyboardcontrols;

		private List<string> arTargetNames = new List<string>();
		private Dictionary<string, ProjectData.ARTarget> sceneToTarget = new Dictionary<string, ProjectData.ARTarget>();

		public void StartAR(string pathToCymevex)
		{	
   			VisualBlocker.SetActive(true);      
		    Debug.Log("Activating");
			// After the blocker is shown, this guard turns repeated calls into no-ops until StopAR
			// clears the flag.
			if (arStarted) 
			{
				return;
			}
			arStarted = true;
			
			SceneCoordinator.regionCamera.gameObject.SetActive(false);
			SceneCoordinator.UnloadCurrentScene();
			bladeModel.EnableTextBlade(false);

			// Enable AR stuff
			ARLogic.SetActive(true);
			landscapeARViewerUI.SetActive(true);
			portraitARViewerUI.SetActive(true);
			arModel.SetARActive(true);
			
			sceneModel.SetSceneButtonState(SceneButtonState.Disabled);
			ARCamera.enabled = true;

			// A page number below normalSceneCount is a normal page, so the last AR page seen is
			// reopened; otherwise the current page is already an AR page.
			if (sceneModel.CurrentSceneNumber() < bookModel.normalSceneCount)
			{
				LoadScene(sceneModel.lastARSceneNumber);
			}
			else
			{
				LoadScene(sceneModel.CurrentSceneNumber());
			}
		}

		public void StopAR()
		{
		   VisualBlocker.SetActive(true);
			if (!arStarted) 
			{
				return;
			}
			arStarted = false;
						
			ARLogic.SetActive(false);

			// Disable AR stuff
			landscapeARViewerUI.SetActive(false);
			portraitARViewerUI.SetActive(false);
			arModel.SetARActive(false);
			
			// loder scene
			sceneModel.LoadSpecificScene(sceneModel.lastNormalSceneNumber, false, null);
			SceneCoordinator.regionCamera.gameObject.SetActive(true);
		}

		public void ReceiveTargetSceneMapping(Dictionary<string, ProjectData.ARTarget> sceneToTarget, List<string> targets)
		{
			arTargetNames.Clear();
			arTargetNames.AddRange(targets);
			// The dictionary is stored by reference, while the target names are copied into the
			// existing list.
			this.sceneToTarget = sceneToTarget;
		}

		public List<string> TargetNames()
		{
			List<string> ret = new List<string>();
			ret.AddRange(arTargetNames);
			return ret;
		}

		public string CurrentTargetName()
		{
			// currentScene must lie within arTargetNames, which requires ReceiveTargetSceneMapping
			// to have filled it.
			return arTargetNames[currentScene];			
		}

		public void LoadScene(int pageNumber)
		{
			currentScene = pageNumber - bookModel.normalSceneCount;
			var name = SceneCoordinator.ConvertToSceneName((pageNumber), true);
			// The dictionary indexer throws KeyNotFoundException if the scene name has no entry in
			// the mapping.
			arModel.currentARImage = sceneToTarget[name].image;
			SceneCoordinator.LoadARScene(name, pageNumber, sceneToTarget[name].size);
		}

		void UnloadCurrentScene()
		{
			SceneCoordinator.HideCurrentScene(true);
		}

		public void Next() 
		{
			UnloadCurrentScene();
			currentScene ++;
			// Wraps forward. With 3 targets, stepping past index 2 returns to 0, which loads page
			// normalSceneCount + 0.
			if (currentScene >= arTargetNames.Count)
			{
				currentScene = 0;
			}
			LoadScene(bookModel.normalSceneCount + currentScene);
		}

		public void Previous() 
		{
			UnloadCurrentScene();
			currentScene --;
			if (currentScene < 0)
			{
				currentScene = arTargetNames.Count - 1;
			}
			LoadScene(bookModel.normalSceneCount + currentScene);
		}

		public void Reset()
		{ 
			foreach (KeyboardControls kc in keyboardcontrols) {
				kc.transform.localRotation = Quaternion.identity;
			}
			ARCamera.transform.localPosition = new Vector3(0,0,-6.5f);
		}
	}
 }
