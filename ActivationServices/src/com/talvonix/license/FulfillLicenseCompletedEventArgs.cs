namespace TalvoNix.ActivationServices.com.talvonix.license
{
    public delegate void FulfillLicenseCompletedEventHandler(object sender, FulfillLicenseCompletedEventArgs e);

    public class FulfillLicenseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal FulfillLicenseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public delegate void FulfillLicenseExCompletedEventHandler(object sender, FulfillLicenseExCompletedEventArgs e);

    public class FulfillLicenseExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal FulfillLicenseExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
}
