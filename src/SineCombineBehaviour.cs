using Cat.CatCulling;

/// <summary>
/// Combines two sines (e.g. one on a parent and one on its child) into one movement, switching
/// both on and off together with itself.
/// </summary>
public class SineCombineBehaviour : CullableMonobehaviour
{
    public SineBehaviour sine1;
    public SineBehaviour sine2;

    protected override void OnEnable()
    {
        sine1.enabled = true;
        sine2.enabled = true;
    }

    protected override void OnDisable()
    {
        if (sine1)
            sine1.enabled = false;
        if (sine2)
            sine2.enabled = false;
    }
}
