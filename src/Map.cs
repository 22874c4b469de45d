/*
 * Builds a paged level-select map whose button pages sit in a horizontal scroll view. Start caches
 * the game, prefs and scene singletons, works out the normalized scroll width of one page and the
 * highest playable level, then numbers, styles and wires every button. Each scroll change re-runs
 * VisiblePages, so only the current page and its neighbours draw. When a level has just been
 * unlocked, a coroutine plays the unlock effect on its button, then either auto-loads that level
 * or re-enables input, and clears the unlock flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

public class Map : MonoBehaviour {
	GameManager _gameManager;
	MySceneManager _sceneManager;
	LocalPlayerPrefs _playerPrefs;

	public Stage[] stages;
	public ScrollRect scroll;
	public RectTransform unlockEffect;

	public Sprite buttonNew;
	public Sprite buttonUnlocked;
	public Sprite buttonLocked;
	public Color[] buttonTextColor;

	public HomeUI homeUI;

	const int buttonsPerPage = 24;

	Transform _scrollT;
	RectTransform _content;

	/// <summary>
	/// One flag per stage, indexed by stage number minus one; VisiblePages rewrites all of them on
	/// each scroll change.
	/// </summary>
	bool[] pagesVisible;
	/// <summary>
	/// Level number of the newest playable button; buttons numbered above it are shown locked.
	/// </summary>
	int levelsToUnlock;

	/// <summary>
	/// Normalized scroll width of one page, e.g. 5 stages give 1/4 = 0.25.
	/// </summary>
	float position;
	int totalStages;

	void Start(){
		_gameManager = GameManager.instance;
		_playerPrefs = LocalPlayerPrefs.instance;
		_sceneManager = MySceneManager.instance;
		_scrollT = scroll.transform;
		_content = scroll.content;

		totalStages = stages.Length;
		position = 1f / (totalStages - 1);
		pagesVisible = new bool[totalStages];

		scroll.onValueChanged.AddListener (delegate {
			VisiblePages();
		});

		UnlockLevels();
		SetupMenu();
	}

	void VisiblePages(){
		// Example with 5 stages at normalized 0.5: (0.5 + 0.25) / 0.25 + 0.5 = 3.5, floored to 3,
		// so pages 2, 3 and 4 are drawn.
		int currentStage = Mathf.FloorToInt ((scroll.horizontalNormalizedPosition + position) / position + 0.5f);
		if(currentStage <= 1) {
			currentStage = 1;
		}
		if(currentStage > totalStages) {
			currentStage = totalStages;
		}

		for (int i = 0; i < pagesVisible.Length; i++) {
			pagesVisible[i] = false;
		}
		pagesVisible [currentStage - 1] = true;
		if (currentStage > 1) {
			pagesVisible [currentStage - 2] = true;
		}
		if (currentStage < totalStages) {
			pagesVisible [currentStage] = true;
		}

		// Show Pages
		foreach (var stage in stages) {
			// Stage objects must be named by their 1-based page number, or int.Parse throws.
			var stageIndex = int.Parse (stage.name);
			foreach (var item in stage.butons) {
				var itemImage = stage.GetComponent<Image>();
				var enabled = pagesVisible [stageIndex-1];
				item.GetComponentInChildren<Text> ().enabled = enabled;
				item.enabled = enabled;
				item.image.enabled = enabled;
				itemImage.enabled = enabled;
			}
		}
	}

	void SetupMenu(){
		foreach (var stage in stages) {
			for (int i = 0; i < buttonsPerPage; i++) {
				var stageNumber = int.Parse(stage.name);
				// Button names are page-local numbers, offset by 24 per earlier page: button "5"
				// on stage "2" becomes level 29.
				var levelIndex = int.Parse (stage.butons [i].name) + (buttonsPerPage * (stageNumber-1));

				//Renombramos los botones por orden
				stage.butons [i].name = levelIndex.ToString ();
				var buttontext = stage.butons [i].gameObject.GetComponentInChildren<Text> ();
				buttontext.text = levelIndex.ToString ();

				//Comparamos si el boton actual es el siguiente reto
				// true = cargar el nivel
				// false = boton no intearctuable
				var itemToLoad = stage.butons [i];
				// The lambda captures itemToLoad and levelIndex from inside the loop, so each
				// button loads its own level; disabling the button first blocks repeat clicks.
				itemToLoad.onClick.AddListener (delegate {
					if(!_gameManager.NextLevelUnlocked){
						itemToLoad.interactable = false;
						Au.dio.playSound(So.und.ButtonClick);
						LoadLevel(levelIndex);
					}
				});

				// Setiamos el boton como desbloqueado.
				stage.butons[i].GetComponent<Image> ().sprite = buttonUnlocked;
				stage.butons[i].GetComponentInChildren<Text> ().color = buttonTextColor[1];

				// Comparamos si es el siguiente reto
				// true = nuevo nivel
				// false = chequeamos si es un nivel que se desbloquea
				if(levelIndex == levelsToUnlock){

					// Near either end of the level range, the scroll targets the fourteenth button
					// of the page; below level 13 the content is not moved at all.
					int firstPage = 13;
					int lastPage = _gameManager.totalLevels - 13;

					//Centramos el scroll en el boton
					if(levelIndex < firstPage){
						CenterOnItem(stage.butons[13].GetComponent<RectTransform>(), false);
					}else if(levelIndex > lastPage){
						CenterOnItem(stage.butons[13].GetComponent<RectTransform>());
					}else{
						CenterOnItem(stage.butons[i].GetComponent<RectTransform>());
					}


					if(_gameManager.NextLevelUnlocked){
						stage.butons[i].GetComponent<Button> ().interactable = false;
						stage.butons[i].GetComponent<Image> ().sprite = buttonLocked;
						buttontext.color = buttonTextColor[0];
						// The button is shown locked first, and the coroutine later swaps it to
						// the new style.
						StartCoroutine(UnlockLevel(stageNumber, i));
					}else{
						stage.butons[i].GetComponent<Image> ().sprite = buttonNew;
						buttontext.color = buttonTextColor[2];
					}

				}

				//Comparamos si el boton es para desbloquear
				// true = desbloqueamos el nivel
				if(levelIndex > levelsToUnlock){
					stage.butons[i].GetComponent<Button> ().interactable = false;
					stage.butons[i].GetComponent<Image> ().sprite = buttonLocked;
					buttontext.color = buttonTextColor[0];
				}

				if(_playerPrefs.Cheat && levelIndex == _playerPrefs.LastLevelPlayed){
					CenterOnItem(stage.butons[i].GetComponent<RectTransform>());
				}

			}
		}
	}

	/// <summary>
	/// Home stays disabled for the whole effect, about 2.1 seconds in all.
	/// </summary>
	IEnumerator UnlockLevel(int stageIndex, int buttonIndex){

		homeUI.homeButton.interactable = false;
		var button = stages[stageIndex-1].butons[buttonIndex];

		yield return new WaitForSeconds(1);
		unlockEffect.anchoredPosition = _scrollT.InverseTransformPoint (button.GetComponent<RectTransform>().position); // Traspasamos la posicion del boton a la posicion dentro del ScrollContent
		unlockEffect.GetComponentInChildren<ParticleSystem> ().Play ();

		yield return new WaitForSeconds(0.1f);
		button.GetComponent<Image> ().sprite = buttonNew;
		button.GetComponentInChildren<Text> ().color = buttonTextColor[2];
		var levelNumber = button.GetComponentInChildren<Text>();
		levelNumber.color = new Color(levelNumber.color.r,levelNumber.color.g,levelNumber.color.b, 1);


		yield return new WaitForSeconds(1);

		if(_gameManager.AutoLoad){
			LoadLevel(_playerPrefs.MaxLevel);
		}else{
			button.interactable = true;
			homeUI.homeButton.interactable = true;
		}
		// Clearing the flag lets the click handlers added in SetupMenu load levels again.
		_gameManager.NextLevelUnlocked = false;

	}

	public void CenterOnItem(RectTransform targetPosition, bool center = true) {

		if (center){
			// Posicionamos el content en el boton indicado.
			RectTransform recttransform = GetComponentInParent<RectTransform>();
			var target = _scrollT.InverseTransformPoint (targetPosition.position); 
			var center1 = _scrollT.InverseTransformPoint (recttransform.TransformPoint (Vector2.zero)); // Posicion del Scroll rect
			var offset = center1 - target; // Offset del target
			// Only the horizontal offset is kept, so the content slides along x alone.
			offset.y = offset.z = 0;

			var destination = _content.InverseTransformPoint (_content.position) + offset;
			_content.anchoredPosition = destination;

		}

		// Runs even when center is false, so page visibility and the scroll lock still match the
		// current position.
		VisiblePages();
		LockScroll();
	}

	// Regresa el numero de la ultima pagina del mapa.
	float CurrentStage{
		get {
			float lastLevel = (float)_playerPrefs.LastLevelPlayed;
			// E.g. LastLevelPlayed 30 gives Ceil(1.25) = 2, while 24 gives 1.
			float stage = Mathf.Ceil(lastLevel/buttonsPerPage);
			return stage;
		}
	}

	void LockScroll(){
		if(_gameManager.AutoLoad){
			scroll.enabled = false;
		}else{
			scroll.enabled = true;
		}
	}

	// Carga los niveles del mapa
	void LoadLevel(int level){
		// Scene names are the level numbers as strings.
		_sceneManager.LoadNewScene (level.ToString()); //buttons are named by nivels index
	}

	void UnlockLevels(){
		if (_playerPrefs.Cheat) {
			levelsToUnlock = _gameManager.TotalLevels + 1; // + 1 para desbloquear el ultimo level
		}else {
			levelsToUnlock = _playerPrefs.MaxLevel;
		}
	}
}
