using System.Collections;

namespace caBIG_dotNET
{
    /// <summary>
    /// The program's own contract of the remote caBIG dotNET service: the methods it calls over
    /// Hessian, typed as their callers use them.
    /// </summary>
    public interface Service
    {
        string news();
        ArrayList get_AllConceptsAvailable();
        ArrayList get_Concepts_caBIGDataService_caBIGDomainObject(string code);
        caBIGDomainObject_fullName get_caBIGDomainObject_fullName(string key);
        caBIGDataService get_caBIGDataService(string key);
    }

    public class caBIGDomainObject_fullName
    {
        public string ClassName;
        public string PackageName;
    }

    public class caBIGDataService
    {
        public string URL;
        public string Comments;
    }
}
