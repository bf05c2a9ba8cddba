namespace cyviRix.FrameworkBO.Util.Surescripts.Epa
{
    /// <summary>The client's electronic prior authorization (ePA) requests, over the ePA request service; nothing in this fragment calls it.</summary>
    public class PrmEpaRequestService : IPrmEpaRequestService
    {
        private readonly EpaRequestService epaRequestService;
        private readonly IPrmEpaCommonService prmEpaCommonService;

        public PrmEpaRequestService(EpaRequestService epaRequestService, IPrmEpaCommonService prmEpaCommonService)
        {
            this.epaRequestService = epaRequestService;
            this.prmEpaCommonService = prmEpaCommonService;
        }
    }
}
