namespace Soldetia.PC7000.Service.Interface
{
    using System.Collections.Generic;

    using Model.Interface.PlanProcessModel;
    using OptimizationComponents;

    /// <summary>
    /// Builds plans from optimizer results and stores and reopens them.
    /// </summary>
    public interface IPlanProcessOptimization
    {
        int Fill(OptimizationInfoData oid, RectInfoCollection ric, int stripenumber);
        List<OptimizationInfoData> OpenOptimization(ref IPlaene plans, string path = "");
        IPlaene Refresh(List<OptimizationInfoData> optimizationInfoDataList);
        void SaveOptimization(IPlaene plans, string filename);
    }
}
