/*
 * Keeps the field's view layer and a separate ordered list of the FieldCharacter views added to
 * it, so characters can be found by tile, by index or by reference. Add and Remove keep that list
 * in step with the view tree, and Add hooks each character's click so its event index reaches the
 * callback given to CreateFieldPanel. The script reader and writer store characters as positions
 * in this list.
 */
using Cydetec;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class FieldPanel : UIPanel, IAstarCollider {
	//--------------------------------------------------------------
	//プロパティ
	//--------------------------------------------------------------

	/// <summary>
	/// キャラクター配列
	/// </summary>
	public List<FieldCharacter> Characters {
		// ToList builds a new list, so callers that add to or remove from the result leave the
		// panel's own list unchanged.
		get { return characters.ToList<FieldCharacter>(); }
		private set { this.characters = value; }
	}

	/// <summary>
	/// キャラクター数
	/// </summary>
	public int CharacterCount { get { return this.characters.Count; } }

	//--------------------------------------------------------------
	//パブリックメソッド
	//--------------------------------------------------------------

	public static FieldPanel CreateFieldPanel(Action<FieldCharacter, int> occurred) {
		FieldPanel fieldPanel = (new GameObject("FieldPanel")).AddComponent<FieldPanel>();
		fieldPanel.Characters = new List<FieldCharacter>();
		fieldPanel.EventOccurred = occurred;
		fieldPanel.UserInteraction = true;
		return fieldPanel;
	}

	public bool Collision(int x, int y) {
		// True when any character reports that it occupies tile (x, y).
		return this.Characters.Exists(c => c.Exists(x, y));
	}

	public int IndexOf(FieldCharacter character) {
		return this.characters.IndexOf(character);
	}

	public FieldCharacter GetCharacter(int index) {
		// Out-of-range indexes give null instead of throwing, including the -1 that IndexOf
		// returns for an unknown character.
		if (index >= 0 && index < this.characters.Count) {
			return this.characters[index];
		}
		return null;
	}

	//--------------------------------------------------------------
	//UIViewオーバーライド
	//--------------------------------------------------------------

	public override UIView Add(UIView view, bool keepLocal = false) {
		if (view is FieldCharacter) {
			// Only characters get the click hook and a place in the list, so list indexes count
			// characters only and skip the map and other views.
			view.Click += OnClicked;
			this.characters.Add(view as FieldCharacter);
		}
		return base.Add(view, keepLocal);
	}

	public override void Remove(UIView view) {
		if (view is FieldCharacter) {
			this.characters.Remove(view as FieldCharacter);
		}
		base.Remove(view);
	}

	//--------------------------------------------------------------
	//プライベートプロパティ
	//--------------------------------------------------------------

	/// <summary>
	/// キャラクターのイベントが発動した通知
	/// </summary>
	private Action<FieldCharacter, int> EventOccurred;

	/// <summary>
	/// キャラクター配列
	/// </summary>
	private List<FieldCharacter> characters = new List<FieldCharacter>();

	//--------------------------------------------------------------
	//プライベートメソッド
	//--------------------------------------------------------------

	private void OnClicked(UIView view) {
		FieldCharacter character = view as FieldCharacter;
		// A negative EventIndex means the character has no event, so clicking it does nothing.
		if (character != null && character.EventIndex >= 0) {
			EventOccurred(character, character.EventIndex);
		}
	}

}
