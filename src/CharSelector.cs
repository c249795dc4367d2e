/*
 * Drives one selectable character model. On enable it snaps to the raised pose and sets the
 * material's _EffectAmount from the unlock state. Each frame it then eases toward the raised or
 * the resting position, depending on whether a "Selector"-tagged trigger overlaps it. Entering
 * that trigger also passes the model's name, id and special flag to the collider's NameChanger,
 * and unlocked models spin about their local z axis.
 */
using UnityEngine;

public class CharSelector : MonoBehaviour {
	bool selected;
    public int id;
    public bool spesial;
    bool isUnlocked;
    public string name;
    Vector3 position;

    public void refresh()
    {
        selected = false;
        position = transform.localPosition;
        position.z = -9f;
        position.y = 6f;
        transform.localPosition = position;

        isUnlocked = false;
        // isUnlocked was just cleared, so this branch depends only on the manager's unlock check.
        // A locked special model with id 9 still gets 0, like an unlocked one; every other locked
        // model gets 1.
        if (!isUnlocked && PersonalManager.Instance.IsUnlocked(id, spesial))
        {
            gameObject.GetComponent<Renderer>().material.SetFloat("_EffectAmount", 0f);
            isUnlocked = true;
        } else
            if (!isUnlocked)
        {
            isUnlocked = false;
            if (spesial)
            {
                if (id == 9)
                    gameObject.GetComponent<Renderer>().material.SetFloat("_EffectAmount", 0f);
                else
                    gameObject.GetComponent<Renderer>().material.SetFloat("_EffectAmount", 1f);
            }
            else
            {
                gameObject.GetComponent<Renderer>().material.SetFloat("_EffectAmount", 1f);
            }
        }
    }

    void OnEnable()
    {
        refresh();
    }
	void Update () {
        position = transform.localPosition;
		if (selected) {
            position.z = Mathf.Lerp(position.z, -9f, 10f * Time.deltaTime);
            position.y = Mathf.Lerp(position.y, 6f, 10f * Time.deltaTime);
		} else {
            position.z = Mathf.Lerp(position.z, 1.16f, 10f * Time.deltaTime);
            position.y = Mathf.Lerp(position.y, 0f, 10f*Time.deltaTime);
        }
        if (isUnlocked)
        {
            transform.Rotate(0f, 0f, 2f);
        }
        transform.localPosition = position;
	}

	void OnTriggerEnter(Collider o){
		if (o.CompareTag("Selector")) {
            selected = true;
            o.GetComponent<NameChanger>().ChangeName(name, id, spesial);
        }
		
	}

	void OnTriggerExit(Collider o){
		if (o.CompareTag("Selector")) {
			selected = false;
		}
	}
}
