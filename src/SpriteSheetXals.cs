using UnityEngine;

/// <summary>
/// Plays a grid sprite sheet by shifting the main texture offset, one cell per frame, looping or
/// stopping on the last frame.
/// </summary>
public class SpriteSheetXals : MonoBehaviour {
	
	float iX = 0f, iY = 1f;
	
	Vector2 _size = Vector2.zero;
	Renderer _myRenderer;
	
	public int _uvTieX = 1;
	public int _uvTieY = 1;
	public int _fps = 10;										// cuantos frames por segundo...
	
															// This is how long your animation will last.
	public int TimePlaying = 0;	
	private int _lastFrame = -1;
	
	public bool IsLoop = false;
    public bool ShowDebug = false;
	bool FirstTime = true;
	
	Vector2 offset = Vector2.zero;
										// This is how many frames you have in the Sprite.
	int NumberFrames = 0; 	
	int CurrentFrame = 0;		// Frame actual, puede parar de avanzar en frame determinado
								// si la animacion enlazada no es "IsLoop"
	
	Material MyMaterial = null;

	float MyTime = 0; // tiempo transcurrido 
	

	void Start()
	{
		// Each cell covers 1/tiles of the texture, e.g. 4x2 tiles give a scale of (0.25, 0.5).
		_size = new Vector2 (1.0f / _uvTieX, 1.0f / _uvTieY);
		_myRenderer = renderer;
		if( _myRenderer == null ) {
			enabled = false;
			return;
		}
		MyMaterial = _myRenderer.material;
		MyMaterial.SetTextureScale("_MainTex", _size);
		
		// UV origin is bottom-left, so row iY counts down from the top; iY = 1 is the top row.
		offset = new Vector2 (iX * _size.x, 1.0f - _size.y * (iY));
		MyMaterial.SetTextureOffset( "_MainTex", offset);

		NumberFrames = _uvTieX * _uvTieY;
		
		if (TimePlaying>0)
		{
			// Integer division: 8 frames over 3 seconds gives 2 fps; a TimePlaying larger than the
			// frame count gives 0 fps and the animation stays on frame 0.
			_fps = NumberFrames / TimePlaying;
		}
		else
		{
			// With TimePlaying at 0, _fps must not be 0 or this divides by zero.
			TimePlaying = NumberFrames / _fps;
			
		}

	}
		

	/// <summary>
	/// Pool spawn hook that restarts a non-looping animation from its first frame.
	/// </summary>
	void OnSpawned()
	{
		CurrentFrame = 0;
		MyTime = 0;	
		FirstTime = true;
		_lastFrame = -1;
	}
	
	void Update()
	{
		if (!FirstTime && !IsLoop)
			return;
		
		
		// The offset uses the cell chosen on the previous frame, so the picture lags the frame
		// index by one Update.
		offset = new Vector2 (iX * _size.x, 1.0f - _size.y * (iY));
		MyMaterial.SetTextureOffset( "_MainTex", offset);
		
		
		
		MyTime = MyTime + Time.deltaTime;
		// Modulo wraps the index, e.g. 12 frames at 10 fps after 1.35 s gives frame 13 % 12 = 1.
		CurrentFrame = (int)(MyTime * _fps) % NumberFrames;

		// A non-looping animation stops once the offset above has shown its last cell.
		if (!IsLoop &&( _lastFrame == (NumberFrames-1)))
			FirstTime = false;
		
		// Split into horizontal and vertical index
		if (CurrentFrame != _lastFrame)
		{
			iX = (CurrentFrame%_uvTieX);
			// Row is 1-based to match the offset formula, e.g. frame 5 in 4 columns is column 1,
			// row 2.
			iY = (CurrentFrame/_uvTieX)+1;
			
			if( ShowDebug == true )
				Debug.Log("Frame:" + CurrentFrame + " iX:" + iX + " iY:" + iY );
			
			_lastFrame = CurrentFrame;
		}
	}
	
}
