using UnityEngine;

public class Wall : MonoBehaviour {

	public Sprite dmgSprite;                         // The sprite to replace the current one when the wall's hp reaches zero.
	public int hp;                                   // hit points for the wall.
	private SpriteRenderer spriteRenderer;        // Store a component reference to the attached SpriteRenderer.
	public GameObject doughnut;						// Doughnut prefab to instantiate into the dungeon level.
	public GameObject mainLevel;
	public bool toBeDestroyed;
	public int hpMax = 10;
		


	void Awake () {
		hpMax = 10;	
		// The int cast truncates only the power term before multiplying. For example, level 2
		// gives Pow = 2.297, truncated to 2, so 2 * 10 + 20 = 40 hp. Level 0 gives 20.
		hp = ((int)Mathf.Pow(SaveData.currentLevel,1.2f) * hpMax) +20;
		// hpMax is overwritten with the scaled starting hp, so the field initializer of 10 only
		// serves as the multiplier.
		hpMax = hp;					
		spriteRenderer = GetComponent<SpriteRenderer>();
		
	}

	public void Damagewall(int loss) {
		
			hp -= loss;				
			
			GameObject tmp = null;

			if (hp <= 0) {
				hp = 0;
				spriteRenderer.sprite = dmgSprite;				
				this.gameObject.layer = LayerMask.NameToLayer("Default");
				// A doughnut is dropped only while the main level is inactive, and it is parented
				// under the dungeon level.
				if (!GameObject.FindGameObjectWithTag("levelContainer").GetComponent<LevelContainer>().mainLevel.activeSelf == true) {
				tmp = Instantiate(doughnut, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity) as GameObject;
				tmp.transform.SetParent(GameObject.FindGameObjectWithTag("levelContainer").GetComponent<LevelContainer>().dungeonLevel.transform);
				}
			}			
		
	}
}
