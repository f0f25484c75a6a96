// Stand-in for the hessiancsharp client library (no package registry serves it): only the members
// the program calls. The factory holds no settings; CHessianMethodCaller makes the calls.
namespace hessiancsharp.client
{
    public class CHessianProxyFactory
    {
    }
}
