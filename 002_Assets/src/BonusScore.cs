/*
 * Shows a floating bonus score. SetScore writes the number into the text and places the plus sign
 * to its left. LateUpdate reassigns the text color each frame while the "bonus_score" clip plays.
 */
using UnityEngine;

public class BonusScore : MonoBehaviour
{

			[SerializeField]
			private PackedSprite _effect;
			[SerializeField]
			private SpriteText _score;
			[SerializeField]
			private PackedSprite _plus;
			[SerializeField]
			public Animation _anim;

			public void OnDestroy()
			{
						_effect = null;
						_score = null;
						_plus = null;
						_anim = null;
			}

			public void SetScore(int score)
			{
						Logger.Log("Score = " + score + ", plus = " + _plus.width);
						_score.Color = Color.white;
						_score.Text = score.ToString();
						_score.UpdateMesh();
						// Places the plus sign 10 units left of the text's left edge, measured
						// from the text's middle. A text width of 60 gives x = -(30 + 10) = -40.
						_plus.transform.localPosition = new Vector3(-((_score.GetWidth(score.ToString()) / 2) + 10.0f), -30.0f, 0.0f);
			}

			public void LateUpdate()
			{
						if (_anim.IsPlaying("bonus_score"))
						{
									_score.Color = _score.color;
						}
			}
}
