/*
 * Declares the COM-visible contract, under a fixed interface GUID, for the operations beyond
 * IAppServer that COM clients call. KBiDecla implements each one by forwarding it to a service
 * channel, and Set_Appserver has to run first because it is what creates that channel.
 */
namespace KBiDeclaBD {
    using System;
    
    
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    [System.Runtime.InteropServices.GuidAttribute("0AA0D04C-0F90-4C6E-8F9F-480E3C08EC4A")]
    public interface IKBiDecla
    {
        void Set_Appserver(string host, string port);
        
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        
        int Generic(object pDataIN, out object pDataOUT);
        
        System.DateTime BuscarFechaServidor();
        
        void ActualizarSalidas(string pStCodProg);
        
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        
        int GenerarRMT(object pDataIN);
        
        void AsignaEmpresa(object pDataIN);
        
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}
