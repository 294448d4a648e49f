using Autodesk.Revit.UI;
using System;
using ZENTANOR.MEP.RevitUtils.Windows;

namespace QUAVADOR.RevitUtils.Windows
{
    /// <summary>
    /// Runs inside the host's API context when the external event is raised, taking whatever
    /// request the modeless window last made.
    /// </summary>
    public class RquestHandler:IExternalEventHandler
    {
        private readonly Request m_request = new Request();

        public Request Request
        {
            get
            {
                return m_request;
            }
        }

        public System.Action m_ChangeState;
        public System.Action m_ExecuteAction;

        #region IExternalEventHandler Members
        private UIApplication MyUiApplication;
        /// <summary>
        /// A newer Make overwrites an older one before it runs, so only the latest request is acted
        /// on.
        /// </summary>
        public void Execute(UIApplication app)
        {
            MyUiApplication = app;
            try
            {
                switch (Request.Take())
                {
                    case RequestId.None:
                    // BeforeCommand is taken and dropped here, so it does nothing when it reaches
                    // this handler.
                    case RequestId.BeforeCommand:
                        {
                            return;
                        }
                    case RequestId.Command:
                        {
                            // If no action has been assigned, the request is consumed and nothing
                            // runs.
                            m_ExecuteAction?.Invoke();
                            return;
                        }
                    case RequestId.CancelCommand:
                        {
                            // Cancelling is done by sending Escape to the host window, not through
                            // the API.
                            PressHelper.SendEscCmd();
                            return;
                        }
                    default:
                        {
                            return;
                        }
                }
            }
            catch
            {
            }
        }
        public string GetName()
        {
            return "R2015 External Event Sample";
        }
        #endregion
    }
}
