// The device program (stubs/AndroidDevice) is the phone: it reads the screen's internals to print them.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("AndroidDevice")]
