/*
 * Builds the AutoMapper setups the program maps with: two standalone mappers that copy an
 * AddressDb onto the contact creation commands, and the static Mapper, which holds the maps among
 * commands, DTOs, database entities and view models. Configure must run before any of these is
 * used, because both mapper fields stay null until it assigns them. The two profiles hold the same
 * maps and differ only in the destination name postfix they recognise. That lets one AddressDb
 * fill either the post set or the billing set of fields on a command.
 */
using AutoMapper;
using FenbeRio.Contact;
using FenbeRio.Contact.Commands;
using FenbeRio.Contact.Model;
using FenbeRio.CostLines.Commands;
using FenbeRio.CostLines.Model;
using FenbeRio.DataModel.QualeriaBackend;
using FenbeRio.Pages.Survey.Sections;
using FenbeRio.Pages.Survey.Sections.CostLines;
using FenbeRio.Pages.Survey.Sections.Survey;
using FenbeRio.Supplier;


namespace FenbeRio.DataModel
{
    public static class AutomapperConfiguration
    {

        /// <summary>
        /// Each is built from its own MapperConfiguration, so its maps are kept apart from those
        /// registered on the static Mapper.
        /// </summary>
        public static IMapper PostAddressMapper;
        public static IMapper BillingAddressMapper;
        
        public static void Configure()
        {
            PostAddressMapper = new MapperConfiguration(cfg => cfg.AddProfile<PostAddressProfile>()).CreateMapper();
            BillingAddressMapper = new MapperConfiguration(cfg => cfg.AddProfile<BillingAddressProfile>()).CreateMapper();

            // Registers the maps once on the global static configuration; each map with ReverseMap
            // also works in the opposite direction.
            Mapper.Initialize(cfg =>
            {
                cfg.CreateMap<CreateContactPersonWithAllFieldsCommand, ContactDb>().ReverseMap();
                cfg.CreateMap<CreateCompanyContactWithAllFieldsCommand, ContactDb>().ReverseMap();
                
                // AddressDbs is mapped from the DTO's Addresses, through the AddressEntryDTO map
                // below; ContactService stores them as rows of their own.
                cfg.CreateMap<CompanyContactDTO, ContactDb>()
                    .ForMember(dest => dest.AddressDbs,opt => opt.MapFrom(src => src.Addresses))
                    .ReverseMap();
                
                cfg.CreateMap<ContactPersonDTO, ContactDb>()
                    .ForMember(dest => dest.AddressDbs,opt => opt.MapFrom(src => src.Addresses))
                    .ReverseMap();

                cfg.CreateMap<Survey, SurveyViewModel>().ReverseMap();

                cfg.CreateMap<FenbeRio.Pages.Survey.Sections.Inspection.InspectionViewModel, Inspection>().ReverseMap();
                cfg.CreateMap<Inspection, SurveyContactInfo>().ReverseMap();
                
               // Id and ContactId are ignored so that mapping from a DTO leaves the row key and
               // the owning contact untouched.
               cfg.CreateMap<AddressDTO, AddressDb>()
                    .ForMember(x => x.Id, opt => opt.Ignore())
                    .ForMember(x => x.ContactId, opt=> opt.Ignore())
                    .ReverseMap();

                // Flattens the entry: every address field is read from the nested Address object.
                // There is no ReverseMap here, so this map works in one direction only.
                cfg.CreateMap<AddressEntryDTO, AddressDb>()
                    .ForMember(x => x.Id, opt => opt.Ignore())
                    .ForMember(x => x.ContactId, opt => opt.Ignore())
                    .ForMember(x => x.Address, opt => opt.MapFrom(x => x.Address.Address))
                    .ForMember(x => x.BuildingNo, opt => opt.MapFrom(x => x.Address.BuildingNo))
                    .ForMember(x => x.Country, opt => opt.MapFrom(x => x.Address.Country))
                    .ForMember(x => x.CountryCode, opt => opt.MapFrom(x => x.Address.CountryCode))
                    .ForMember(x => x.Municipality, opt => opt.MapFrom(x => x.Address.Municipality))
                    .ForMember(x => x.MunicipalityNo, opt => opt.MapFrom(x => x.Address.MunicipalityNo))
                    .ForMember(x => x.ZipCity, opt => opt.MapFrom(x => x.Address.ZipCity))
                    .ForMember(x => x.ZipCode, opt => opt.MapFrom(x => x.Address.ZipCode));

                // cost lines
                
                cfg.CreateMap<SurveyCostlineGroupDTO, SurveyCostlineGroup>().ReverseMap();

                // Cost lines and resources map DTO to entity and entity to view model, so going
                // from a view model to a DTO takes two mapping steps through the entity.
                cfg.CreateMap<SurveyCostlineDTO, SurveyCostline>().ReverseMap();

                cfg.CreateMap<SurveyResourceDTO, SurveyResource>().ReverseMap();
                
                cfg.CreateMap<SurveyResource, ResourceViewModel>().ReverseMap();
                
                cfg.CreateMap<SurveyCostline, CostLineViewModel>().ReverseMap();
                
                // supplies
                cfg.CreateMap<SupplierItem, SupplierItemViewModel>().ReverseMap();
            });
        }

        public class PostAddressProfile : Profile
        {
            public PostAddressProfile()
            {
                // Lets a destination member whose name ends in 1 match the source member without
                // that suffix; for example, a member named ZipCode1 takes AddressDb.ZipCode.
                RecognizeDestinationPostfixes("1");

                // Ignored so that the address row's own Id is not copied onto the command's Id,
                // which would otherwise match by name.
                CreateMap<AddressDb, CreateContactPersonWithAllFieldsCommand>()
                    .ForMember(x => x.Id, opt => { opt.Ignore(); });
                CreateMap<AddressDb, CreateCompanyContactWithAllFieldsCommand>()
                    .ForMember(x => x.Id, opt => { opt.Ignore(); });
            }
        }
        
        public class BillingAddressProfile : Profile
        {
            public BillingAddressProfile()
            {
                // Same maps as the post profile, but members ending in 4 are matched instead; for
                // example, ZipCode4 takes AddressDb.ZipCode.
                RecognizeDestinationPostfixes("4");

                CreateMap<AddressDb, CreateContactPersonWithAllFieldsCommand>()
                    .ForMember(x => x.Id, opt => { opt.Ignore(); });
                CreateMap<AddressDb, CreateCompanyContactWithAllFieldsCommand>()
                    .ForMember(x => x.Id, opt => { opt.Ignore(); });
            }
        }
    }
}
