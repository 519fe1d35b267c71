/*
 * Keeps this group type in Manual mode. Validation resets any other CullingType, logs an error and
 * never runs the base scene search.
 */
using Cat.Extensions;
using Cat.LogSystem;

namespace Cat.CatCulling
{
    public class SineCullingGroup : CatCullingGroup
    {
        protected override void OnValidate()
        {
            if (CullingType != ECullingGroupObjectArea.Manual)
            {
                CatLog.Error("SineCullingGroup only accept manual update for now.");
                CullingType = ECullingGroupObjectArea.Manual;
            }
        }
    }
}
