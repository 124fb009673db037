using UnityEngine;

public class SetTextMeshLanguage : MonoBehaviour
{
	[SerializeField]
	private TextIds textId;

	[SerializeField]
	private TextMesh text;

    // Start is called before the first frame update
    void Start()
    {
		text.text = TextLoaderManager.GetText(textId.ToString(), true);
	}
}
