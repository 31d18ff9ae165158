/*
 * Holds fixed values used across the program: a lookup that turns an element-type code into a
 * localized name, an array of unit abbreviations, many GUID fields and lists, text strings and
 * small integer codes. getELementTypeName is the only method. It compares its argument against the
 * ElementType fields at the bottom of the class and fetches the matching text through
 * Cs_PannelloSimplicity. Every field is static and initialized inline, so all the initializers run
 * together no later than the first read of any field, and one malformed GUID literal would fail
 * that whole initialization. None of the fields is const or readonly, and the lists are ordinary
 * List<Guid> objects, so a change made through any of them is seen by every reader.
 */
using System;
using System.Collections.Generic;

namespace Simplicity
{
    /// <summary>
    /// Static and internal, so the class has no instances, and even its public fields can be
    /// reached only from inside this assembly.
    /// </summary>
    internal static class Cs_Costanti
    {
        #region funzioni

        /// <summary>
        /// Maps an element-type code to a display name. It tests the code against ElementTypeFonda,
        /// ElementTypeColumn and ElementTypeFrame in that order, then passes the matching resource
        /// key, with Cs_PannelloSimplicity.cI, to Cs_PannelloSimplicity.rm.GetString. For example,
        /// elemT = 1 fails the test against 0, matches ElementTypeColumn and returns the text
        /// stored under "ELEMENT_Colonna". elemT = 7 or -1 matches nothing and returns an empty
        /// string rather than throwing.
        /// </summary>
        internal static string getELementTypeName(int elemT)
        {
            // The three codes are read from static fields on every call, not fixed at compile
            // time, so reassigning one changes which input matches. If two of the fields ever held
            // the same value, the earlier branch would win.
            if (elemT == Cs_Costanti.ElementTypeFonda)
                return Cs_PannelloSimplicity.rm.GetString("ELEMENT_Fondazione", Cs_PannelloSimplicity.cI);
            else if (elemT == Cs_Costanti.ElementTypeColumn)
                return Cs_PannelloSimplicity.rm.GetString("ELEMENT_Colonna", Cs_PannelloSimplicity.cI);
            else if (elemT == Cs_Costanti.ElementTypeFrame)
                return Cs_PannelloSimplicity.rm.GetString("ELEMENT_Trave", Cs_PannelloSimplicity.cI);
            else
                return "";
        }
        #endregion

        #region comuni
        /// <summary>
        /// Holds twenty-seven abbreviations in a fixed order, so position is the only link between
        /// an index and its text: index 0 gives "m", 1 gives "cm", 14 gives "m^3" and 26 gives "l".
        /// The "N/A" entries at 4, 5, 9 and 16 to 18 hold later entries at their positions.
        /// Inserting or removing any entry would shift every abbreviation after it. Indexing
        /// outside 0 to 26 throws IndexOutOfRangeException.
        /// </summary>
        public static string[] UnitTypeIdAbbreviation = new[] { "m", "cm", "mm", "ft", "N/A", "N/A", "in", "ac", "ha", "N/A", "y^3", "ft^2", "m^2", "ft^3", "m^3", "deg", "N/A", "N/A", "N/A", "%", "in^2", "cm^2", "mm^2", "in^3", "cm^3", "mm^3", "l" };
        #endregion

        #region guide TAG

        /// <summary>
        /// Nine GUIDs parsed from literals when the class is initialized. new Guid(string) throws
        /// FormatException on a malformed literal, and that would surface as a
        /// TypeInitializationException the first time a field of Cs_Costanti is read. The list is
        /// one shared mutable object, so an Add or Remove by any caller changes it for the whole
        /// program.
        /// </summary>
        public static List<Guid> GUIDE_ATxt = new List<Guid>
        {
            new Guid("abaf6223-059b-4eb7-ad6e-d8e5c3225e7e"),
            new Guid("5c679e89-6805-4884-8e87-620ee686ef07"),
            new Guid("c22568e4-dbef-4032-a861-629bc7c2a713"),
            new Guid("5afcc2e9-5c1a-43db-aec0-bcdb6e6809a1"),
            new Guid("83e54de2-6af7-4bec-8e9f-0011a82948c7"),
            new Guid("76a33cb6-3af2-4d34-bdbd-b5a56046c8ec"),
            new Guid("cd6f6192-7107-4c8d-8d3b-0aa3c0dfb440"),
            new Guid("94c0dd72-d190-4a80-9ac5-0157600a14c1"),
            new Guid("c3855f0c-f6f5-4029-9a92-2f7ee5b64b06"),
        };
        /// <summary>
        /// A single GUID rather than a list like the fields around it, so callers read it by name
        /// and never by index.
        /// </summary>
        public static Guid GUIDE_RebarRadius = new Guid("4fe92bd5-42f4-4387-999e-25bf7823ad11");
        /// <summary>
        /// Holds nine entries, written as a block of six and a block of three. The blank line has
        /// no effect, and the entries keep their written order, so index 0 is the first literal and
        /// index 8 the last.
        /// </summary>
        public static  List<Guid> GUIDE_X1_Line = new List<Guid>
        {
            new Guid("b5d58183-779c-4872-a3f0-96305d5bf3d2"),
            new Guid("6d459967-d6fc-4d2e-be75-1f551ecaa3e8"),
            new Guid("83283ef8-fd87-4095-8c06-21c1969bcefc"),
            new Guid("247a2d94-5d69-47d0-b019-e6d48d867266"),
            new Guid("331b540a-fd43-4db0-bc7a-caf3d6590609"),
            new Guid("c5c7489f-433a-4a15-8278-4d65e3dd1b16"),

            new Guid("a08592e3-4e01-428f-b83c-70954e6a3c81"),
            new Guid("2504b3e2-1305-41c1-98d8-0e74b14a70df"),
            new Guid("c21a49f9-9db9-4140-8ed4-cfa9f02a5f87"),
        };
        /// <summary>
        /// Same nine-entry size as GUIDE_X1_Line, but here all nine sit in one block. The trailing
        /// blank line inside the initializer changes nothing.
        /// </summary>
        public static  List<Guid> GUIDE_Y1_Line = new List<Guid>
        {
            new Guid("c48ac38d-c6e6-4f21-b02a-cf76d2772914"),
            new Guid("dd10c00b-3971-4083-872b-7cd24db247c5"),
            new Guid("5b652873-99ab-431a-b08b-51b018ffde30"),
            new Guid("a1c65a55-8061-4ca0-b6a1-98ea83d7bbf0"),
            new Guid("0dc6af06-96de-45aa-99c6-4a9845bce58e"),
            new Guid("ecbce37f-7451-4693-961a-dc4fb1753d5b"),
            new Guid("64140ebd-a5c0-45e8-95cd-3580fa10f353"),
            new Guid("77bcc463-44d6-4b2a-8e4a-f1498d37795f"),
            new Guid("c398829f-fce3-4b70-ad10-b032af122363"),

        };
        /// <summary>
        /// GUIDE_Xf_Line and GUIDE_Yf_Line pair by name with GUIDE_X1_Line and GUIDE_Y1_Line. Each
        /// of the four holds nine GUIDs, so an index from 0 to 8 is valid in every one of them.
        /// </summary>
        public static  List<Guid> GUIDE_Xf_Line = new List<Guid>
        {
            new Guid("f82a6108-e8d1-4b9e-b9ca-3bea7d7018e2"),
            new Guid("8274e970-f5b7-4ef9-aa61-8936b2a5c009"),
            new Guid("82e49d20-2552-471f-a3fa-bd84e96f5d1e"),
            new Guid("1f4b36bc-497b-403f-8eb3-c0bc36636d17"),
            new Guid("2d8b7552-7e3a-4863-8d40-4742136e45f9"),
            new Guid("5ca214c1-0397-4eae-ba9a-0a562e0d14b2"),

            new Guid("a4fcbe28-eee0-4fbe-a742-fc79e094d0da"),
            new Guid("e9785e6e-9155-4e85-bb74-7ddc08945e62"),
            new Guid("f98523bd-3a5a-4654-a4de-b3ef4af2ab7f"),
        };
        public static  List<Guid> GUIDE_Yf_Line = new List<Guid>
        {
            new Guid("8717caee-3a39-489d-9772-715e7c215b7d"),
            new Guid("4c37fdd1-ac83-4401-91ff-625eace58abe"),
            new Guid("3181399a-8b45-494f-b200-81cbd2a21163"),
            new Guid("1e1cefa5-4ac0-4b55-8b4e-98e6a067a5d3 "),
            new Guid("72a80b31-08a6-4e4d-a5e8-c6ef1e296e1a"),
            new Guid("45549239-cb94-4367-b8f6-61b5406727f5"),

            new Guid("2a5fbc6f-87c1-488d-9969-3fca66246d3a"),
            new Guid("03120851-0632-4faf-866f-3b56cbd649b3"),
            new Guid("990f0885-f691-4b41-a98b-4daf3b388c16"),
        };
        /// <summary>
        /// The arc lists from here through GUIDE_y1d_Arc follow the pattern of the line lists: X
        /// and Y names in pairs, each list nine GUIDs long, laid out six then three.
        /// </summary>
        public static  List<Guid> GUIDE_X1_arc = new List<Guid>
        {
            new Guid("bdcfabb3-6127-41d8-b43f-0f32512e9619"),
            new Guid("7b5d6db9-2082-467d-83e2-e75d26b163e0"),
            new Guid("69285867-c835-4d3a-a5fe-810d9e24e088"),
            new Guid("dbdad54a-695f-41f1-a0b4-294c307dab14"),
            new Guid("ddd9dac0-a0ae-4e38-890c-df5bcf06b4ab"),
            new Guid("2fe7ee0e-329e-4e98-ab2b-69ed54913470"),

            new Guid("779ce94e-fd73-40ec-9b89-1890decc1710"),
            new Guid("6d0e4fb1-da3a-46dd-a44a-e047df039f26"),
            new Guid("884eb8fe-ee5b-4877-a7f6-62b6c978fef6"),
        };
        public static  List<Guid> GUIDE_Y1_arc = new List<Guid>
        {
            new Guid("ab04743a-d980-45a3-a5d7-c2e1426fa0f2"),
            new Guid("4bd8cb83-eb98-4da4-846d-746d94c6cb72"),
            new Guid("8aea06a1-3bda-4b2a-a003-b3f1058c3d14"),
            new Guid("41d71b16-3d67-43a3-9f00-10dd8eaf0713"),
            new Guid("173a323a-03a6-49c6-8e7a-4f7956d0cecc"),
            new Guid("a23df67b-41e0-463f-aa58-10a300bc64ff"),

            new Guid("f4177e1e-30cf-44a7-9c0b-cd781d6fcf1b"),
            new Guid("ed215596-8885-4de4-bcd4-da62f4c6965e"),
            new Guid("63ab4221-34e8-45db-b687-760841e22eee"),
        };
        /// <summary>
        /// GUIDE_XC_arc and GUIDE_YC_arc form another X and Y pair with nine entries each.
        /// </summary>
        public static  List<Guid> GUIDE_XC_arc = new List<Guid>
        {
            new Guid("50470bac-c4dd-4044-8df6-bf7e1ced39c1"),
            new Guid("170acf30-bf60-4954-bb10-7affaa49d9d8"),
            new Guid("d8cb4e5b-1abd-4646-a49e-ba057adfa53a"),
            new Guid("6374b3b9-a78f-4fb7-9d90-42cd16f7c52a"),
            new Guid("d216eca6-ff37-43b4-8cd8-7b71c3dbf150"),
            new Guid("0d9ff853-c869-47e1-8532-2657a13e83c8"),

            new Guid("b547d0b3-323c-433f-a251-abc4275a5952"),
            new Guid("69553ddc-b7a4-43a8-8222-5438627a82da"),
            new Guid("2c7205e7-bb50-4edf-a215-739034f0b9ad"),
        };
        public static  List<Guid> GUIDE_YC_arc = new List<Guid>
        {
            new Guid("3a27ae82-2839-4e86-869a-387c1c8f4425"),
            new Guid("33bcbaa7-c195-4281-ac53-36bdb284ebf2"),
            new Guid("44e0e216-d849-4523-8fb0-43b51a573b13"),
            new Guid("c3bda984-77e6-4b35-9f2e-438c134c6b78"),
            new Guid("442a5173-36c3-44a1-a116-f63314dca750"),
            new Guid("7501081b-11cf-4e45-a462-c48464a25463"),

            new Guid("e0d67ee8-37f9-4590-8619-01e41a6ac279"),
            new Guid("65d888c2-b68b-4d05-b6b7-ec35aa9aaf6c"),
            new Guid("6924b03c-edb1-4e3a-baac-8b75a0514c2f"),
        };
        /// <summary>
        /// The s and d suffixes make two more pairs: GUIDE_X1s_Arc with GUIDE_y1s_Arc, and
        /// GUIDE_X1d_Arc with GUIDE_y1d_Arc. C# names are case-sensitive, so callers must write the
        /// lower-case y exactly as declared.
        /// </summary>
        public static  List<Guid> GUIDE_X1s_Arc = new List<Guid>
        {
            new Guid("878c7002-b751-4a4c-bda6-be1cedd6e36f"),
            new Guid("8382c9fe-9337-4eb1-a8da-266ee49e9d0e"),
            new Guid("efdc7626-d815-4626-a53a-457f09e21287"),
            new Guid("6fe7cf28-0b20-4ff1-8271-2b5025fdeffd"),
            new Guid("2a159acd-8078-48ae-811b-f3218f8a94da"),
            new Guid("32603adf-5376-4b80-9658-5297e0dfe03e"),

            new Guid("4dddba6c-e52b-4d70-9496-39cc25266da0"),
            new Guid("af968de6-bf3a-4c0b-b526-6199a063df01"),
            new Guid("097afc7f-c4c3-4b80-91a4-c3f98397ef59"),
        };
        public static  List<Guid> GUIDE_y1s_Arc = new List<Guid>
        {
            new Guid("a6a2b361-40f5-4231-9d90-5331f421f40b"),
            new Guid("393d1a75-9932-48e9-b42d-67beaee6b695"),
            new Guid("33212191-4d8d-4bd7-b30a-92c45b2409d9"),
            new Guid("277ce335-aa08-47ee-ad98-53a6d15eb283"),
            new Guid("c1f38640-7df4-4edb-836d-10b293f95517"),
            new Guid("43751072-05e1-45ad-a350-b40fa7c4c7ea"),

            new Guid("bf120a2b-b6ba-4f98-9739-2f1154186037"),
            new Guid("94997c01-0c40-4757-b92d-a741ea6bf064"),
            new Guid("c88c8465-34c9-4443-b0ec-eee00e628533"),
        };
        public static  List<Guid> GUIDE_X1d_Arc = new List<Guid>
        {
            new Guid("5387f30c-e505-40f2-87d2-2581d37b689a"),
            new Guid("b16efbf5-33c0-49c8-970d-84efcb594722"),
            new Guid("a837a118-0e88-4b60-a811-0af51ba91c92"),
            new Guid("7937cad7-db53-45cd-878e-16107ff69232"),
            new Guid("ae978d81-e9e0-40b4-a71e-edc655e52657"),
            new Guid("bc9ea9e5-20d1-446a-a8ab-53e11a4ae478"),

            new Guid("cb0a4d7b-00a4-45af-bd1e-9da249078469"),
            new Guid("24ea4c17-9ab5-4fc8-932b-65a898373dcf"),
            new Guid("a135c58b-240c-40c9-b0b4-c3b8456822d9"),
        };
        public static  List<Guid> GUIDE_y1d_Arc = new List<Guid>
        {
            new Guid("69e1f9fe-92a5-42b3-8147-bb42b10258e8"),
            new Guid("1f7cb698-9b30-44b3-a23a-4b50e7d49f8c"),
            new Guid("169f2a85-9f2c-4744-aec8-93db89387e70"),
            new Guid("60b3efd1-1a8b-4770-abd9-d56762881d2f"),
            new Guid("8cecb7af-cd71-4546-8664-12b04d124497"),
            new Guid("f7241eaf-40c8-4e2f-b24e-f90a2ea53b9c"),

            new Guid("0b795460-7020-4270-a718-5cad6ee713f0"),
            new Guid("3d2727b0-fd70-4bb8-af75-fb5e1556659b"),
            new Guid("1d9c5655-23c9-4df7-9055-c74ee6db3cbb"),
        };
        /// <summary>
        /// An unpaired list of nine, with no Y counterpart among the fields.
        /// </summary>
        public static  List<Guid> GUIDE_Ampiezza_arc = new List<Guid>
        {
            new Guid("8cb8d23c-1789-416c-9306-533ec08c40b1"),
            new Guid("28681545-5403-4657-9911-872828b5cc60"),
            new Guid("3df10757-3d4c-44cb-a6d1-ec14eff4183c"),
            new Guid("c606e2f2-dc95-45a8-8758-e54abb8261de"),
            new Guid("d3829e55-633d-4794-86be-6997c6cd8d02"),
            new Guid("e71a5f21-a03a-4a39-afdd-ad27c382fb9b"),

            new Guid("ae839487-dd7f-4a2e-8efc-c926885b34ce"),
            new Guid("15a4012c-db5d-4418-a826-60fd0f478520"),
            new Guid("d4ad3ce8-5bf3-49b0-b38f-0fad0e4e8c08"),
        };
        /// <summary>
        /// GUIDE_viewArc and GUIDE_viewLine repeat the arc and line split used above, again with
        /// nine entries each.
        /// </summary>
        public static  List<Guid> GUIDE_viewArc = new List<Guid>
        {
            new Guid("1a99820f-7dce-4761-bb17-b2239fbb4b0f"),
            new Guid("26923a64-08d8-4890-99e1-6ea799fae9e9"),
            new Guid("51937288-5fa7-4369-950b-9b9d01c79127"),
            new Guid("e3b9fdf8-b9b5-4a1b-b2c6-469d9358d88a"),
            new Guid("fb65c436-dd24-4ca5-b060-71f5d923aa3f"),
            new Guid("fc74f7ee-886d-4b06-8ec7-eabca09caa0a"),

            new Guid("7baa6578-67d4-4184-8fb6-65d99d4affe2"),
            new Guid("02d5b1da-0697-4af1-a535-b000717c4c24"),
            new Guid("dd883f68-e803-4b12-b61a-2a2d59b9c30b"),
        };
        public static  List<Guid> GUIDE_viewLine = new List<Guid>
        {
            new Guid("07d479f0-5806-4f73-a7e7-c7b8db75b890"),
            new Guid("76bac1c5-bb88-4b1f-87f3-a7229d72e04f"),
            new Guid("cbef80b7-0774-4f80-8311-0f5b12951328"),
            new Guid("f6819cb2-cb3e-42e2-a28e-f235ccf57848"),
            new Guid("90027148-c75f-49bb-b786-f23914eb3ff4"),
            new Guid("5f52e09b-8f6f-4c2c-950b-51ab0fa7f9c7"),

            new Guid("d5323c65-b364-409a-931f-bdc6b23a2344"),
            new Guid("faf33b91-b235-4454-bc22-04dabcc0a6d9"),
            new Guid("b42bd39e-a812-4acf-88a8-947b5516044b"),
        };
        /// <summary>
        /// Eight single GUIDs form two sets of four: the x1, y1, x2 and y2 names repeat with suffix
        /// 1 and then with suffix 2.
        /// </summary>
        public static Guid GUIDE_x1LineChiusura1 = new Guid("6a8a7a31-aa9e-468b-9ace-ce80cc227465");
        public static Guid GUIDE_y1LineChiusura1 = new Guid("230effee-0df9-4cf0-9a86-f0b8b08d4ef0");
        public static Guid GUIDE_x2LineChiusura1 = new Guid("4eccf3ab-d764-4bd4-8e9c-19e0f06fcaf3");
        public static Guid GUIDE_y2LineChiusura1 = new Guid("4b7543c4-bff3-4ed0-869e-b72de5707a8b");
        public static Guid GUIDE_x1LineChiusura2 = new Guid("06d6a489-abac-4f68-8c48-1382ae308f03");
        public static Guid GUIDE_y1LineChiusura2 = new Guid("f3bb1618-0d9e-4bb0-931d-7fd8bdc90807");
        public static Guid GUIDE_x2LineChiusura2 = new Guid("fa2be6c0-3b68-4d3b-b8b2-f5a249c8f420");
        public static Guid GUIDE_y2LineChiusura2 = new Guid("1cd09619-9e2d-4798-a9f0-1bf740b80fed");
        /// <summary>
        /// Single GUID fields continue through GUIDE_CloneId, each under its own name. A repeated
        /// literal would make two names equal under Guid comparison, so a new entry needs a freshly
        /// generated value.
        /// </summary>
        public static Guid GUIDE_commento = new Guid("cf071ad5-41f0-43a6-9f41-bc09b59e6f53");
        public static Guid GUIDE_DiametroBarra = new Guid("66ade54c-4250-4950-94b1-63082a75af74");
        public static Guid GUIDE_IDelemento = new Guid("2bb9a885-739a-4495-9f73-b4dad1acbd43");
        public static Guid GUIDE_Interasse = new Guid("130b7b61-da81-43d3-b62c-8fef9b044371");
        /// <summary>
        /// Six length GUIDs: a base, a Max and a Min variant, then the same three again under the
        /// Aprox name.
        /// </summary>
        public static Guid GUIDE_RebarLenght = new Guid("5e8fbe99-0091-4e4e-9ea7-ec103df0565b");
        public static Guid GUIDE_RebarLenghtMax = new Guid("d0cbaef8-2d1f-4e9a-9fc8-0b12f8a5dcfe");
        public static Guid GUIDE_RebarLenghtMin = new Guid("b95d55d9-302e-49fe-a366-e447a5884734");
        public static Guid GUIDE_RebarLenghtAprox = new Guid("6bbe7647-a2c0-4ce5-8cb0-8cd76a02112e");
        public static Guid GUIDE_RebarLenghtAproxMax    = new Guid("6baef4f4-ef8d-49b4-8183-18ad0581b9e2");
        public static Guid GUIDE_RebarLenghtAproxMin    = new Guid("0be3588d-5c9f-4b9f-9a7d-fa5bbeb3224c");
        public static Guid GUIDE_Pos    = new Guid("46c30870-e97a-4dee-a27c-5db155c32c0c");
        public static Guid GUIDE_RebarNumber = new Guid("cca3c899-f46e-4819-91e4-8bcc5757acf4");
        public static Guid GUIDE_Quantity       = new Guid("ad52aacc-3864-4bbe-a67d-4cae31f98eef");
        public static Guid GUIDE_Partition = new Guid("0498eea5-15df-4a1e-9327-3f7e3d301816");
        public static Guid GUIDE_TOTAL_PARTITION_NUMBER = new Guid("e4ee4461-15de-47d6-8ee5-a88db649f0b5");
        public static Guid GUIDE_LAprox    = new Guid("ac4cb1eb-ea70-451d-8720-f7d6e51fb3e9");
        public static Guid GUIDE_ShapeImage= new Guid("947d7e1c-0f10-48b1-b330-c5691e73a52d");
        public static Guid GUIDE_SegmentNumber= new Guid("af7d03e9-92b6-4be3-b3b3-31f2851343ef");
        public static Guid GUIDE_ViewQoteHook1    = new Guid("a87f1212-0726-48ed-862e-15732dd382d3");
        public static Guid GUIDE_ViewQoteHook2= new Guid("bdc3379e-df8f-44d6-9903-bc8e7971780b");
        public static Guid GUIDE_ViewBottomQuote= new Guid("e815aad0-387f-4cd7-b2a7-71e178fee239");
        public static Guid GUIDE_ViewTopQuote    =  new Guid("e3bbb0a7-d9ad-4de2-aef3-82857405f8e1");
        public static Guid GUIDE_showRealDim = new Guid("21affb48-f9d0-4db0-98a6-b85ab27a237c");
        public static Guid GUIDE_RELEASE = new Guid("ead99708-6bc6-4482-8192-b1b83e1c9e86");
        /// <summary>
        /// GUIDE_REBAR_SET heads a group of seven more GUIDs that share its prefix. Each is a
        /// separate field, so extending the group means declaring another field, not adding a list
        /// entry.
        /// </summary>
        public static Guid GUIDE_REBAR_SET = new Guid("970bee0b-ad91-42cd-a8a5-2eae9e358f53");
        public static Guid GUIDE_REBAR_SET_StepRef = new Guid("f65703d9-5cd1-43c7-9322-6aae8dbf8892");
        public static Guid GUIDE_REBAR_SET_Number = new Guid("5fca270a-4bb5-4542-b7b0-36fc49706304");
        public static Guid GUIDE_REBAR_SET_spacing = new Guid("ae3c04cf-ee37-44f6-8294-5e1f378262b4");
        public static Guid GUIDE_REBAR_SET_type = new Guid("2a337ddb-f340-4fde-bf92-a9c76678cfd1");
        public static Guid GUIDE_REBAR_SET_index = new Guid("6f71b1e4-3c22-4726-96bc-7884ece7a64f");
        public static Guid GUIDE_REBAR_SET_Linear = new Guid("22d69a20-c87a-4ac8-824f-19ab4f775d0f");
        public static Guid GUIDE_REBAR_SET_pRebSetTrattoRiferimento = new Guid("9b7c7541-b2d7-490b-97bb-336362c02c7b");
        /// <summary>
        /// Four GUIDs share the Freezed suffix: one for the rebar itself and one each for X0, Y0
        /// and Z0.
        /// </summary>
        public static Guid GUIDE_RebarFreezed = new Guid("3b7e3833-cd7e-4921-8470-86cf1d0bdd9d");
        public static Guid GUIDE_RebarX0Freezed = new Guid("086f9e0b-80cb-4be9-966b-aae57e0a1ace");
        public static Guid GUIDE_RebarY0Freezed = new Guid("5ed04f39-b3b0-436d-994e-e5856ddf2e7b");
        public static Guid GUIDE_RebarZ0Freezed = new Guid("1c825310-8b40-425f-b34f-8e75e8102a16");
        public static Guid GUIDE_CloneId = new Guid("c2f5daf6-da1b-4d8d-a9e6-dc1adec8ad43");
        /// <summary>
        /// Nine entries in the six-then-three layout of the lists above, declared among single
        /// fields rather than with the other lists.
        /// </summary>
        public static  List<Guid> GUIDE_ViewDim = new List<Guid>
        {
            new Guid("67c28930-4f66-4b27-9cb9-c0afd91d551d"),
            new Guid("4245285d-713b-41dd-b091-ebbd336c3b82"),
            new Guid("4975f308-1beb-48b0-8aaf-cae429fa2f6e"),
            new Guid("fc55481f-2a63-46d2-a5d0-f500bb481332"),
            new Guid("04d41e60-044d-485b-b379-2cb7bdc7d628"),
            new Guid("323efbcf-b524-4bf5-9b4c-2d79f58082f4"),

            new Guid("e718c461-990c-4164-845c-a6f19259d0b0"),
            new Guid("3ad03d9d-1ea5-473b-848a-d086a547811b"),
            new Guid("e8e5a043-0b06-4e70-9925-1e1336c903b6"),
        };
        /// <summary>
        /// Four last single GUIDs: a group name and type, then the X and Y GUIDE_..._asseOrigin
        /// pair.
        /// </summary>
        public static Guid GUIDE_ViewGroupName = new Guid("d74cfc05-e540-4880-a7b9-8b0a88f0d2e9");
        public static Guid GUIDE_ViewGroupType = new Guid("cc8e4fbd-2c61-4fd6-9742-77bf42feff69");
        public static Guid GUIDE_X_asseOrigin = new Guid("731bc857-131f-40ca-93f9-1f917db75e3e");
        public static Guid GUIDE_Y_asseOrigin = new Guid("d8923852-f773-4182-b824-36ea630c8e6a");
        #endregion

        #region Config Strings and int

        /// <summary>
        /// The parentheses around the literal have no effect. Each text in this region is exact,
        /// spaces and case included, so editing one changes every comparison or lookup made with
        /// it, and two fields with equal text could not be told apart.
        /// </summary>
        public static string RebarLengthUnitTypeId = ("Rebar length Unit");
        public static string Language = "Language";
        public static string RebarNumberDecimalPlace = "Number of decimal place";
        public static string RebarSymbolType = "rebar symbol type";
        public static string DefaultRebarDim = "Default rebar length";
        public static string RebarPrefixVaryingLength = "Prefix variyng length";
        public static string RebarSuffixVaryingLength = "Suffix variyng length";
        public static string RebarMidVaryingLength = "Mid variyng length";
        public static string hookangleFormat = "Hook angle format";
        public static string hookLengthFormat = "Hook dimension format";
        public static string hookLengthShow = "Show hook length";
        public static string hookanglehShow = "Show hook angle";
        public static string showAvvisoProva3DRebar = "Show message 3D rebar";
        public static string imageTextHeight = "Image text height";
        /// <summary>
        /// SegmentDimensionMidPlane and SegmentDimensionExternal hold 0 and 1. As plain ints rather
        /// than an enum, they do nothing to limit a variable compared against them to these two
        /// values.
        /// </summary>
        public static int SegmentDimensionMidPlane = 0;
        public static int SegmentDimensionExternal = 1;
        /// <summary>
        /// rebarSegmentDimensionType and licenceServer are internal, unlike the public strings
        /// above. The class itself is internal, so this makes no difference outside the assembly.
        /// </summary>
        internal static string rebarSegmentDimensionType = "rebarSegmentDimensionType";
        internal static string licenceServer = "Licence server";
        #endregion

        #region element type
        /// <summary>
        /// Codes 0, 1 and 2 are the only values getELementTypeName turns into a name, and they stay
        /// distinct only while no one reassigns these fields.
        /// </summary>
        public static int ElementTypeFonda = 0;
        public static int ElementTypeColumn = 1;
        public static int ElementTypeFrame = 2;
        #endregion
    }
}
