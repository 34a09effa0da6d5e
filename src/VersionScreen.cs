/*
 * A hidden debug window that lists engine, application, device and version-file information. Init
 * asks the asset loader for three version files from streaming assets and stores whatever text
 * comes back. The window opens when the pointer visits all four screen corners, in any order,
 * during one held press that is not a swipe drag. A click on the close button hides it. The corner
 * flags persist while the button is held and are cleared when it is released.
 */
using UnityEngine;

namespace WelreNia
{
  public class VersionScreen : TBBase
  {
    public ButtonViewPresenter button;
    public GameObject screen;
    public UILabel text;
    public Vector2 currentPos = Vector2.zero;
    /// <summary>
    /// Replaced at each press by the screen size less the threshold, marking where the right and
    /// top corner zones begin.
    /// </summary>
    public int screenWidth = 10000;
    public int screenHeight = 10000;
    
    /// <summary>
    /// Size in pixels of each corner zone: a press within 50 pixels of both edges counts as that
    /// corner.
    /// </summary>
    private int threshold = 50;

    public bool reachedTopLeft = false;
    public bool reachedBottomLeft = false;
    public bool reachedTopRight = false;
    public bool reachedBottomRight = false;
    
    string exporterVersion = string.Empty;
    string preparerVersion = string.Empty;
    string templateVersion = string.Empty;

    protected override void Init()
    {
      base.Init();

      button.Clicked += Close;
      // All three loads start together. Their text is only read when Open builds the window, so a
      // reply that arrives after that is not shown until the window is opened again.
      Singleton<AssetLoader>.Instance.LoadText(Application.streamingAssetsPath + "/exporter_version.txt", ReceivedExporterVersion, LoadingError);
      Singleton<AssetLoader>.Instance.LoadText(Application.streamingAssetsPath + "/template_preparer_version.txt", ReceivedPreparerVersion, LoadingError);
      Singleton<AssetLoader>.Instance.LoadText(Application.streamingAssetsPath + "/template_version.txt", ReceivedTemplateVersion, LoadingError);
    }

    void ReceivedExporterVersion(string message)
    {
      exporterVersion = message;
    }

    void ReceivedPreparerVersion(string message)
    {
      preparerVersion = message;
    }

    void ReceivedTemplateVersion(string message)
    {
      templateVersion = message;
    }

    void LoadingError(string error)
    {

    }

    void Close()
    {
      screen.SetActive(false);
    }

    void Open()
    {
      // The text is built only when the window goes from hidden to shown, so holding the press
      // after all four corners does not rebuild it every frame.
      if (!screen.activeInHierarchy)
      {
        screen.SetActive(true);
        string versionInfo = "This is a debug window. Click anywhere to close.\n";
        versionInfo += "Unityversion: " + Application.unityVersion + "\n";
        versionInfo += "Exporterversion: " + exporterVersion + "\n";
        versionInfo += "Preparerversion: " + preparerVersion + "\n";
        versionInfo += "Templateversion: " + templateVersion + "\n";
        versionInfo += "Applicationversion: " + Application.version + "\n";

        versionInfo += "OS: " + SystemInfo.operatingSystem + "\n";
        versionInfo += "OS Family: " + SystemInfo.operatingSystemFamily + "\n";
        versionInfo += "Device Type: " + SystemInfo.deviceType + "\n";
        versionInfo += "Device Model: " + SystemInfo.deviceModel + "\n";
        versionInfo += "ProcessorType: " + SystemInfo.processorType + "\n";
        versionInfo += "System Memory: " + SystemInfo.systemMemorySize + "\n";
        versionInfo += "Max Texture Size: " + SystemInfo.maxTextureSize + "\n";
        versionInfo += "System Language: " + Application.systemLanguage + "\n";
        versionInfo += "GPU Device: " + SystemInfo.graphicsDeviceName + "\n";
        versionInfo += "GPU Device Type: " + SystemInfo.graphicsDeviceType + "\n";
        versionInfo += "GPU Memory: " + SystemInfo.graphicsMemorySize + "\n";
        
        text.text = versionInfo;
      }
    }

    void Update()
    {
      if (!SwipeInput.dragging)
      {
        if (Input.GetMouseButtonDown(0))
        {
          // Recomputed on each press so the bounds follow the current screen: 1920 by 1080 puts
          // right beyond x 1870 and top beyond y 1030.
          screenWidth = Screen.width - threshold;
          screenHeight = Screen.height - threshold;
        }
        if (Input.GetMouseButton(0))
        {
          currentPos = Input.mousePosition;
          // Mouse position is in pixels from the bottom-left, so small x and small y mean the
          // bottom-left corner.
          if (currentPos.x < threshold && currentPos.y < threshold)
          {
            reachedBottomLeft = true;
          }
          if (currentPos.x < threshold && currentPos.y > screenHeight)
          {
            reachedTopLeft = true;
          }
          if (currentPos.x > screenWidth && currentPos.y < threshold)
          {
            reachedBottomRight = true;
          }
          if (currentPos.x > screenWidth && currentPos.y > screenHeight)
          {
            reachedTopRight = true;
          }
          if (reachedTopLeft && reachedTopRight && reachedBottomLeft && reachedBottomRight)
          {
            Open();
          }
        }
      }
      // Checked outside the drag test, so a release always clears the progress, even during a
      // swipe.
      if (Input.GetMouseButtonUp(0))
      {
        reachedTopLeft = false;
        reachedBottomLeft = false;
        reachedTopRight = false;
        reachedBottomRight = false;
      }
    }
  }
}
