namespace wpHmPlugin
{
    public class hmWinPhone
    {
        //No Windows Phone, passa-se destas chamadas mas aqui TÊM que estar definidas para compilar a APP
        public static string GetDeviceName()
        {
            // Fixed placeholder text, never an actual device name.
            return "Not Windows Phone";
        }

        public static bool TTSDisponivel()
        {
            // Always false here, whatever the device.
            return false;
        }
    }
}
