/*
 * Copies the sprite's color into its mesh in LateUpdate, but only when the color differs from the
 * last one applied, so color changes made earlier in the frame show.
 */
using UnityEngine;

public class CSpriteColorAnim : MonoBehaviour
{
	private SpriteRoot	m_Sprite;
	private Color		m_PrevColor;
	
	
	void OnDestroy()
	{
		m_Sprite = null;
	}


	private void Start()
    {
        m_Sprite = GetComponent<SpriteRoot>();
    }
	
	
    private void LateUpdate()
    {
		if ( m_Sprite && m_PrevColor != m_Sprite.color )
		{
			m_Sprite.spriteMesh.UpdateColors(m_Sprite.color);
			m_PrevColor = m_Sprite.color;
		}
    }
}
