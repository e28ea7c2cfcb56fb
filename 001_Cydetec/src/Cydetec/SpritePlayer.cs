/*
 * Wraps an SsSprite component in a behaviour that loads its animation from a resource path, tints
 * the materials of all its parts through MaterialColor, and wires parts named "sound" to play a
 * sound effect from their user-data string. CreateSprite builds the GameObject and both
 * components, loads the animation and hooks up the sound handlers. Start hooks them up again, but
 * the IsSoundConfigured flag keeps the handlers from being added twice. ChangeAnim clears that
 * flag after loading a new animation so that the new parts get handlers.
 */
using UnityEngine;
using System;

namespace Cydetec
{
	[ExecuteInEditMode]
	public class SpritePlayer : CydetecBehaviour
	{
        #region フィールド, プロパティ
		static readonly string DefaultExtension = ".asset";
		[SerializeField]
		SsSprite _sprite;
		/// <summary>
		/// Starts at (0.5, 0.5, 0.5, 1), which is Unity's Color.gray, so a first assignment of gray
		/// is skipped by the inequality check.
		/// </summary>
		Color _color = new Color(0.5f, 0.5f, 0.5f, 1);

		// プロパティ
		public SsSprite Sprite{ get{ return _sprite; }}
		bool IsSoundConfigured { get; set; }

        #endregion

        #region Factory

        public static SpritePlayer CreateSprite (string path)
		{

			var obj = new GameObject ("SpritePlayer");
			var player = obj.AddComponent<SpritePlayer> ();
			player._sprite = obj.AddComponent<SsSprite> ();

			player._sprite.Animation = (SsAnimation)CydetecResources.Load (path, DefaultExtension);

			obj.transform.localEulerAngles = new Vector3 (180, 0, 0);
			player.SetSoundEvent (player._sprite);
			return player;
		}
		
		protected override Color MaterialColor {
			get{ return _color;}
			set {
				if (_color != value) {
					for (int i = 0; i < Sprite.GetParts ().Length; i++) {
						SsPart part = Sprite.GetPart (i);
						if (part.GetMaterial () != null) {
							// Gray counts as untinted and passes false to IndividualizeMaterial.
							// Any other color passes true before the color is written to that
							// part's material.
							if (value == Color.gray) {
								
								part.IndividualizeMaterial (false);
							} else {
								
								part.IndividualizeMaterial (true);
							}
							
							part.GetMaterial ().color = value;
						}
					}
					_color = value;
				}
			}
		}

		#endregion

		#region UnityMethod

        public override void Awake ()
        {
            base.Awake();
            baseColor = Color.gray;
        }
		
        public virtual void  Start ()
        {
            SetSoundEvent(Sprite);
        }

		#endregion

		#region Method

		/// <summary>
		/// バトルで使用する場合などのSEを指定
		/// </summary>
		/// <param name="sprite"></param>
		void SetSoundEvent (SsSprite sprite)
		{
			if (sprite == null || sprite.GetParts () == null) {
				return;
			}
			// Stops the lambda from being added to OnUserDataKey again, which would play each
			// sound effect once per extra subscription.
			if (IsSoundConfigured) {
				return;
			}
			foreach (SsPart part in Sprite.GetParts ()) {
				if (part._res.Name == "sound") {
					part.OnUserDataKey += (p, v) => {
						SoundPlayer.PlaySE ((v as SsUserDataKeyValue).String);
					};
				}
			}
			IsSoundConfigured = true;
		}

		public void ChangeAnim (string path)
		{
			// Nothing happens when the current animation's name already equals path, so the play
			// count and sound wiring stay as they are.
			if (Sprite.Animation.name != path) {
				Sprite.Animation = (global::SsAnimation)CydetecResources.Load (path, DefaultExtension);
                IsSoundConfigured = false;
                SetSoundEvent(Sprite);
			}
		}

        public void ChangeAnim (string path, int count)
        {
			if (Sprite.Animation.name != path) {

                Sprite.Animation = (global::SsAnimation)CydetecResources.Load(path, DefaultExtension);
                Sprite.PlayCount = count;
                IsSoundConfigured = false;
                SetSoundEvent(Sprite);
			}
        }
		
		public void ChangeMaterial (string name, int part)
		{
			Material mat = ImageResources.GetMaterial (name, Sprite.GetPart (part).GetMaterial ());
			Sprite.GetPart (part).ChangeMaterial (mat);
			// Pause, UpdateAlways and Play run in this order after the swap so the sprite is
			// refreshed with the new material.
			Sprite.Pause ();
			Sprite.UpdateAlways ();
			Sprite.Play ();
		}

		/// <summary>
		/// パーツの値が更新されてません。
		/// </summary>
		/// <param name="name"></param>
		/// <param name="partName"></param>
		public void ChangeMaterial(string name, string partName)
		{
			Material mat = ImageResources.GetMaterial(name, Sprite.GetPart(partName).GetMaterial());
			
			foreach (SsPart part in Sprite.GetParts()) {
				if (part._res.Name == partName) {
					part.ChangeMaterial (mat);
				}
			}
			
			Sprite.Pause();
			Sprite.UpdateAlways();
			Sprite.Play();
		}

        /// <summary>
        /// Advances the sprite by one update; UISpriteButton calls this from RunView on its active
        /// player.
        /// </summary>
        public void Play() { Sprite.UpdateSprite(); }
        #endregion
    }
}
