/*
 * Builds the selected character under a container when this object wakes. It loads the prefab from
 * Resources/Characters using GameData.Instance.SelectedCharacter, resets the copy's local
 * transform and exposes its components through properties. It then puts the animator into Idle for
 * the skin's character type. Every spawned part takes this object's layer, and the copy is
 * destroyed along with this object.
 */
using UnityEngine;

public class CharacterContainerManager : MonoBehaviour
{
    [SerializeField]
    private GameObject characterContainer;

    private GameObject characterResource;
    private GameObject characterInstance;

    public Animator CharacterAnimator { get; private set; }
    public Renderer CharacterRenderer { get; private set; }
    public CharacterVfxManager CharacterVFX { get; private set; }
    public CharacterSkinManager SkinManager { get; private set; }

    private void Awake()
    {
        if (characterResource == null)
        {
            characterResource = Resources.Load("Characters/" + GameData.Instance.SelectedCharacter) as GameObject;
        }
        characterInstance = Instantiate(characterResource) as GameObject;

        // Setting parent keeps the old world transform, so the local values are reset to place the
        // character exactly on the container.
        characterInstance.transform.parent = characterContainer.transform;
        characterInstance.transform.localPosition = Vector3.zero;
        characterInstance.transform.localRotation = Quaternion.identity;
        characterInstance.transform.localScale = Vector3.one;

        CharacterAnimator = characterInstance.GetComponent<Animator>();
        CharacterRenderer = characterInstance.GetComponentInChildren<Renderer>();
        CharacterVFX = characterInstance.GetComponent<CharacterVfxManager>();
        SkinManager = characterInstance.GetComponent<CharacterSkinManager>();

        CharacterAnimator.SetInteger("CharacterType", SkinManager.GetCharacterType());
        CharacterAnimator.SetTrigger("Idle");

        ChangeLayer(characterInstance.transform, gameObject.layer);
    }

    /// <summary>
    /// Recursive depth-first walk, so every descendant gets the layer, not only the direct
    /// children.
    /// </summary>
    private void ChangeLayer(Transform parent, int layer)
    {
        parent.gameObject.layer = layer;
        foreach (Transform child in parent)
        {
            ChangeLayer(child, layer);
        }
    }

    private void OnDestroy()
    {
        Destroy(characterInstance);
        characterInstance = null;
    }
}
