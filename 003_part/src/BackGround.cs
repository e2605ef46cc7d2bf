/*
 * Scrolls a material's texture horizontally by Speed UV units per second, adding to the offset in
 * LateUpdate and applying it only while the renderer is enabled.
 */
using UnityEngine;

public class BackGround : MonoBehaviour
{
        public int materialIndex = 0;
        Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
        public string textureName = "_MainTex";
		public float Speed = 1.0f;
 
        Vector2 uvOffset = Vector2.zero;
 
		void Start()
		{
			uvAnimationRate = new Vector2(Speed,0.0f);
		}
        void LateUpdate()
		{
            uvOffset += (uvAnimationRate * Time.deltaTime);
            // The offset keeps growing while hidden, so on re-enable the texture shows where it
            // would have scrolled to.
            if(renderer.enabled)
			{
                renderer.materials[ materialIndex ].SetTextureOffset( textureName, uvOffset );
            }
        }
		
		void Update()
		{
			
		}

}
