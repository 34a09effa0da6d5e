using UnityEngine;
using WelreNia.API;

/// <summary>
/// The host app's side of the reader: opens a book through MireVioAPI and logs what the reader
/// reports back. The API's events are subscribed before StartBook, since the reader takes
/// OnSceneLoaded over when it starts.
/// </summary>
public class MireVioController : MonoBehaviour {
	// Shown until the book has loaded, when set.
	public Texture loadingCover;

	private bool subscribed;

	/// <summary>
	/// path is the book's cymevex folder; empty opens the reader's default one.
	/// </summary>
	public void OpenCymevex(string path)
	{
		Subscribe(true);
		if (!string.IsNullOrEmpty(path) && !path.EndsWith("/"))
		{
			// Page and asset paths are appended straight to it.
			path += "/";
		}
		if (loadingCover != null)
		{
			MireVioAPI.SetCoverLoadingScreen(loadingCover);
		}
		MireVioAPI.StartBook(path);
	}

	void OnDestroy()
	{
		Subscribe(false);
	}

	private void Subscribe(bool subscribe)
	{
		if (subscribed == subscribe)
		{
			return;
		}
		subscribed = subscribe;
		if (subscribe)
		{
			MireVioAPI.OnSceneLoaded += SceneLoaded;
			MireVioAPI.OnSceneUnloaded += SceneUnloaded;
			MireVioAPI.OnFinishedLoadingBook += FinishedLoadingBook;
			MireVioAPI.OnErrorLoadingBook += ErrorLoadingBook;
			MireVioAPI.OnMemoryFinished += MemoryFinished;
			MireVioAPI.OnPuzzleFinished += PuzzleFinished;
			MireVioAPI.OnDoodleFinished += DoodleFinished;
			MireVioAPI.OnReaderClosed += ReaderClosed;
		}
		else
		{
			MireVioAPI.OnSceneLoaded -= SceneLoaded;
			MireVioAPI.OnSceneUnloaded -= SceneUnloaded;
			MireVioAPI.OnFinishedLoadingBook -= FinishedLoadingBook;
			MireVioAPI.OnErrorLoadingBook -= ErrorLoadingBook;
			MireVioAPI.OnMemoryFinished -= MemoryFinished;
			MireVioAPI.OnPuzzleFinished -= PuzzleFinished;
			MireVioAPI.OnDoodleFinished -= DoodleFinished;
			MireVioAPI.OnReaderClosed -= ReaderClosed;
		}
	}

	private void SceneLoaded(int page)
	{
		Debug.Log("MireVio: page " + page + " loaded");
	}

	private void SceneUnloaded(int page)
	{
		Debug.Log("MireVio: page " + page + " unloaded");
	}

	private void FinishedLoadingBook()
	{
		Debug.Log("MireVio: book loaded, " + MireVioAPI.GetBookPageCount() + " pages");
	}

	private void ErrorLoadingBook(string error)
	{
		Debug.Log("MireVio: book not loaded: " + error);
	}

	private void MemoryFinished(float percent)
	{
		Debug.Log("MireVio: memory finished (" + percent + ")");
	}

	private void PuzzleFinished(float percent)
	{
		Debug.Log("MireVio: puzzle finished (" + percent + ")");
	}

	private void DoodleFinished()
	{
		Debug.Log("MireVio: doodle finished");
	}

	private void ReaderClosed(Texture lastScreenshot)
	{
		Debug.Log("MireVio: reader closed");
	}
}
