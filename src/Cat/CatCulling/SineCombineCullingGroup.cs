/*
 * Adds nothing, so it inherits SineCullingGroup's Manual-only validation.
 */
namespace Cat.CatCulling
{
    public class SineCombineCullingGroup : SineCullingGroup
    {
    }
}
